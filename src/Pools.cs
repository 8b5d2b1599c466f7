using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of its prefabs under itself and hands them out by prefab name, making a new
/// copy when every copy of that prefab is in use.
/// </summary>
public class Pools : MonoBehaviour
{
    [System.Serializable]
    public class Pool
    {
        public GameObject prefab;
        public int count;
    }

    public Pool[] pools;

    private readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    private readonly Dictionary<string, List<GameObject>> objects = new Dictionary<string, List<GameObject>>();

    private void Awake()
    {
        foreach (var pool in pools)
        {
            prefabs[pool.prefab.name] = pool.prefab;
            objects[pool.prefab.name] = new List<GameObject>();
            for (int i = 0; i < pool.count; i++)
                AddObject(pool.prefab.name);
        }
    }

    private GameObject AddObject(string prefabName)
    {
        GameObject obj = Instantiate(prefabs[prefabName], transform);
        obj.SetActive(false);
        objects[prefabName].Add(obj);
        return obj;
    }

    /// <summary>
    /// Returns an inactive copy; the caller places it and activates it.
    /// </summary>
    public GameObject GetObjectFromPool(string prefabName)
    {
        foreach (var obj in objects[prefabName])
        {
            if (!obj.activeSelf)
                return obj;
        }
        return AddObject(prefabName);
    }
}
