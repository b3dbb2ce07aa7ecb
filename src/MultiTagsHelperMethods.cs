/*
 * Keeps several named tags on a GameObject through extension methods that read and write the
 * `localTagList` of its `MultiTags` component. Every lookup walks that list and compares names
 * case-insensitively under the current culture. `HasTag` and `RemoveTag` do nothing to an object
 * without the component. `AddTag` creates the component on first use and skips names already
 * present. `MT` is the serializable list entry.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public static class MultiTagsHelperMethods
{
    public static bool HasTag(this GameObject go, string tagToCheck)
    {

        // An object with no MultiTags component counts as having no tags, so a missing component
        // is never an error here.
        MultiTags multiTags = go.GetComponent<MultiTags>();

        if (multiTags == null)
        {
            return false;
        }
        else
        {
            foreach (MT tag in multiTags.localTagList)
            {
                // Matching ignores case under the current culture, so "Enemy" and "enemy" count as
                // the same tag.
                if (string.Equals(tag.Name, tagToCheck, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }
        }
        return false;
        
    }

    public static void AddTag(this GameObject go, string newTag)
    {
        MultiTags multiTags = go.GetComponent<MultiTags>();

        if (multiTags == null)
        {
            // AddComponent runs only when the component is absent, so each object ends up with one
            // MultiTags; the second GetComponent then fetches the new instance.
            go.AddComponent<MultiTags>();
            multiTags = go.GetComponent<MultiTags>();
        }


        // Duplicates are refused with the same case-insensitive rule, so adding "enemy" after
        // "Enemy" changes nothing.
        if (!multiTags.HasTagPrivate(newTag))
        {
            MT newItem = new MT();
            newItem.Name = newTag;
            multiTags.localTagList.Add(newItem);
        }

    }

    public static void RemoveTag(this GameObject go, string tag)
    {
        MultiTags multiTags = go.GetComponent<MultiTags>();

        if (multiTags == null)
        {
            return;
        }

        // Only the first matching entry is found and removed; the list holds no case-variant
        // duplicates if every tag came in through AddTag.
        MT foundedItem = multiTags.GetTagItem(tag);
        if (foundedItem == null)
        {
            return;
        }

        multiTags.localTagList.Remove(foundedItem);
    }

    static bool HasTagPrivate(this MultiTags multiTags, string tagToCheck)
    {

        foreach (MT tag in multiTags.localTagList)
        {
            if (string.Equals(tag.Name, tagToCheck, StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
        }
        return false;

    }

    /// <summary>
    /// Returns the first entry whose name matches, or null when none does; RemoveTag relies on that
    /// null.
    /// </summary>
    static MT GetTagItem(this MultiTags multiTags, string tagToCheck)
    {
        

        foreach (MT tag in multiTags.localTagList)
        {
            if (string.Equals(tag.Name, tagToCheck, StringComparison.CurrentCultureIgnoreCase))
            {
                return tag;
            }
        }
        return null;
    }
}

[System.Serializable]
public class MT
{
    public string Name;
    /// <summary>
    /// AddTag never sets this, so entries created there keep ID 0.
    /// </summary>
    public byte ID;
}
