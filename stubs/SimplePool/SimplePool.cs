// Stand-in for the community "SimplePool" script: reuses inactive instances of a prefab instead of making new ones.
using System.Collections.Generic;
using UnityEngine;

public static class SimplePool
{
    static readonly Dictionary<GameObject, List<GameObject>> s_pools = new Dictionary<GameObject, List<GameObject>>();
    static readonly HashSet<GameObject> s_pooled = new HashSet<GameObject>();

    /// <summary>Host call: forgets every pool (the instances themselves are left alone).</summary>
    public static void Clear() { s_pools.Clear(); s_pooled.Clear(); }

    public static void Preload(GameObject prefab, int count) { Preload(null, prefab, count); }

    public static void Preload(GameObject parent, GameObject prefab, int count)
    {
        for (int i = 0; i < count; i++)
            Make(prefab, parent == null ? null : parent.transform).SetActive(false);
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        GameObject obj = null;
        if (s_pools.TryGetValue(prefab, out List<GameObject> list))
        {
            list.RemoveAll(o => o == null);
            obj = list.Find(o => !o.activeSelf);
        }
        if (obj == null) obj = Make(prefab, null, position, rotation);
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        obj.SetActive(true);
        return obj;
    }

    public static void Despawn(GameObject obj)
    {
        if (s_pooled.Contains(obj)) obj.SetActive(false);
        else Object.Destroy(obj);
    }

    static GameObject Make(GameObject prefab, Transform parent, Vector3? position = null, Quaternion rotation = default)
    {
        GameObject obj = position.HasValue ? Object.Instantiate(prefab, position.Value, rotation) : Object.Instantiate(prefab, parent);
        if (!s_pools.TryGetValue(prefab, out List<GameObject> list)) s_pools[prefab] = list = new List<GameObject>();
        list.Add(obj);
        s_pooled.Add(obj);
        return obj;
    }
}
