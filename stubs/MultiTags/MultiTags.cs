// Stand-in for the MultiTags plug-in: a component holding an object's tags. Its tag items are the
// game's own type (MT, with a Name), so they are kept as objects here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MultiTags : MonoBehaviour
{
    public List<object> localTagList = new List<object>();

    /// <summary>Active objects carrying the tag, compared ignoring case.</summary>
    public static GameObject[] FindGameObjectsWithMultiTag(string tag)
    {
        return Host.SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MultiTags>())
            .Where(m => m.localTagList.Any(t => string.Equals((string)((dynamic)t).Name, tag, StringComparison.CurrentCultureIgnoreCase)))
            .Select(m => m.gameObject).ToArray();
    }
}
