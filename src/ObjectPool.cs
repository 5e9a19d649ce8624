/*
 * Keeps, for each prefab, a list of inactive copies, and maps each spawned copy back to its
 * prefab. Spawn reuses the last pooled copy or makes a new one, records where it came from, places
 * it and activates it. Recycle deactivates and unparents the object and returns it to its prefab's
 * list only when Spawn recorded it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools copies of a prefab: Spawn takes an inactive copy (or makes one), Recycle puts it back.
/// </summary>
public static class ObjectPool
{
    private static Dictionary<GameObject, List<GameObject>> pooledObjects = new Dictionary<GameObject, List<GameObject>>();
    private static Dictionary<GameObject, GameObject> spawnedObjects = new Dictionary<GameObject, GameObject>();

    public static void CreatePool<T>(this T prefab, int initialPoolSize) where T : Component
    {
        List<GameObject> pool = GetPool(prefab.gameObject);
        // Only tops up the pool; one that already holds enough copies is left as it is.
        while (pool.Count < initialPoolSize)
        {
            GameObject obj = Object.Instantiate(prefab.gameObject);
            obj.SetActive(false);
            pool.Add(obj);
        }
    }

    public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        List<GameObject> pool = GetPool(prefab.gameObject);
        // Unity's == treats destroyed copies as null, so they are dropped before one is reused.
        pool.RemoveAll(obj => obj == null);
        GameObject spawned;
        if (pool.Count > 0)
        {
            // Copies are taken from the end of the list, so the copy recycled last is the first
            // reused.
            spawned = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
        }
        else
        {
            spawned = Object.Instantiate(prefab.gameObject);
        }
        spawnedObjects[spawned] = prefab.gameObject;
        spawned.transform.position = position;
        spawned.transform.rotation = rotation;
        spawned.SetActive(true);
        return spawned.GetComponent<T>();
    }

    public static void Recycle(this GameObject obj)
    {
        obj.SetActive(false);
        obj.transform.SetParent(null, true);
        // An object that was not spawned from a pool is only deactivated and unparented.
        if (spawnedObjects.TryGetValue(obj, out GameObject prefab))
        {
            spawnedObjects.Remove(obj);
            GetPool(prefab).Add(obj);
        }
    }

    private static List<GameObject> GetPool(GameObject prefab)
    {
        if (!pooledObjects.TryGetValue(prefab, out List<GameObject> pool))
        {
            pool = pooledObjects[prefab] = new List<GameObject>();
        }
        return pool;
    }
}
