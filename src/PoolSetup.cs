/*
 * Preloads pooled copies of fixed prefabs from Resources/Prefabs in Awake, so later
 * SimplePool.Spawn calls find ready instances. Each loaded prefab is recorded with its count in
 * the pools list, and a prefab that fails to load is skipped without an entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PoolSetup : MonoBehaviour {
    [System.Serializable]
    public struct PoolPart
    {
        public string m_name;
        public GameObject m_prefab;
        public int m_count;
    }
    [SerializeField]
    public List<PoolPart> pools = new List<PoolPart>();

    private void Awake()
    {
        Initialize();
    }

    void Initialize()
    {
        create_game_object("Tank/Bullet", 20);
        create_game_object("Tank/Explosion", 20);
        create_game_object("Tank/fireShoot", 10);
        create_game_object("Tank/Trails", 300);
    }

    void create_game_object(string name_obj, int count)
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/" + name_obj);
        if (prefab == null)
            return;
        SimplePool.Preload(prefab, count);
        // The entry is keyed by the prefab's own name, not by the resource path.
        pools.Add(new PoolPart
        {
            m_name = prefab.name,
            m_prefab = prefab,
            m_count = count
        });
    }
}
