using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps instances of a prefab under a parent. An inactive instance is free; GetObject hands
/// out a free one, active, or makes a new one when none is free.
/// </summary>
public class ObjectPool
{
    private GameObject objectPrefab;
    private Transform parent;
    private List<GameObject> instances = new List<GameObject>();

    public ObjectPool(GameObject objectPrefab, int initialSize, Transform parent)
    {
        this.objectPrefab = objectPrefab;
        this.parent = parent;
        for (int i = 0; i < initialSize; i++)
        {
            CreateObject();
        }
    }

    public GameObject GetObject()
    {
        GameObject obj = instances.Find(o => o != null && !o.activeSelf);
        if (obj == null)
        {
            obj = CreateObject();
        }
        obj.SetActive(true);
        return obj;
    }

    private GameObject CreateObject()
    {
        GameObject obj = Object.Instantiate(objectPrefab);
        obj.SetActive(false);
        obj.transform.SetParent(parent, false);
        instances.Add(obj);
        return obj;
    }
}
