// Stand-in for the ObjectPool extension methods: a small working pool of inactive clones per prefab.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
    static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();
    static Dictionary<GameObject, GameObject> prefabs = new Dictionary<GameObject, GameObject>();

    public static void CreatePool<T>(this T prefab) where T : Component
    {
        if (!pools.ContainsKey(prefab.gameObject)) pools[prefab.gameObject] = new List<GameObject>();
    }

    /// <summary>
    /// Takes a recycled clone of the prefab, or makes a new one, places it and activates it.
    /// </summary>
    public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
    {
        prefab.CreatePool();
        List<GameObject> free = pools[prefab.gameObject];
        GameObject obj;
        if (free.Count > 0)
        {
            obj = free[0];
            free.RemoveAt(0);
        }
        else
        {
            obj = Object.Instantiate(prefab.gameObject);
            prefabs[obj] = prefab.gameObject;
        }
        obj.transform.position = position;
        obj.SetActive(true);
        return obj.GetComponent<T>();
    }

    public static void Recycle<T>(this T obj) where T : Component
    {
        GameObject prefab;
        if (!prefabs.TryGetValue(obj.gameObject, out prefab))
        {
            Object.Destroy(obj.gameObject);
            return;
        }
        obj.gameObject.SetActive(false);
        if (!pools[prefab].Contains(obj.gameObject)) pools[prefab].Add(obj.gameObject);
    }
}
