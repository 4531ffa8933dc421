/*
 * Scatters coin pickups around an object when it dies. Counts of bronze, silver and gold are
 * rolled separately, and each coin is spawned from a pool at a random point within m_radius_throw.
 * The nested PreloadMoney singleton loads the three coin prefabs from Resources once, maps them by
 * kind and preloads ten of each into the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoneyThrow : MonoBehaviour {

    public int m_max_gold;
    public int m_max_bronze = 5;
    public int m_max_silver = 2;

    public float m_radius_throw = 1.0f;

    // not static, no singleton -> not open scene
    public class PreloadMoney : Singleton<PreloadMoney> {

        public enum NameMoney
        {
            BRONZE = 1,
            SILVER = 2,
            GOLD = 3
        }

        public GameObject GetPrefabMoney(NameMoney value)
        {
            return m_prefab_map[value];
        }

        private Dictionary<NameMoney, GameObject> m_prefab_map = new Dictionary<NameMoney, GameObject>();
        
        void Awake()
        {
            var prefab_money = Resources.Load<GameObject>("Prefabs/Bonus/Money/BronzeMoney");
            m_prefab_map.Add(NameMoney.BRONZE, prefab_money);
            prefab_money = Resources.Load<GameObject>("Prefabs/Bonus/Money/SilverMoney");
            m_prefab_map.Add(NameMoney.SILVER, prefab_money);
            prefab_money = Resources.Load<GameObject>("Prefabs/Bonus/Money/GoldMoney");
            m_prefab_map.Add(NameMoney.GOLD, prefab_money);

            // prefab pool
            SimplePool.Preload(m_prefab_map[NameMoney.BRONZE], 10);
            SimplePool.Preload(m_prefab_map[NameMoney.SILVER], 10);
            SimplePool.Preload(m_prefab_map[NameMoney.GOLD], 10);
        }
    }

    public void TrowMoney()
    {
        // bronze
        var money = Random.Range(1, m_max_bronze + 1);
        // Integer Random.Range excludes the upper bound, so bronze is 1..m_max_bronze and at least
        // one always drops. Silver and gold start at 0, and gold defaults to none because
        // m_max_gold is 0.
        TrowMoney(PreloadMoney.NameMoney.BRONZE, money);
        // silver
        money = Random.Range(0, m_max_silver + 1);
        TrowMoney(PreloadMoney.NameMoney.SILVER, money);
        // gold
        money = Random.Range(0, m_max_gold + 1);
        TrowMoney(PreloadMoney.NameMoney.GOLD, money);
    }

    void TrowMoney(PreloadMoney.NameMoney name, int money)
    {
        for (var i = 0; i < money; i++)
        {
            // A random point inside the unit circle scaled by the radius, so coins land within 1
            // unit by default.
            Vector3 offset = Random.insideUnitCircle * m_radius_throw;
            SimplePool.Spawn(PreloadMoney.Instance.GetPrefabMoney(name), transform.position + offset, transform.rotation);
        }
    }

    /// <summary>
    /// Touches PreloadMoney.Instance on wake, so the shared coin holder is obtained ahead of the
    /// first drop.
    /// </summary>
    void Awake() { _ = PreloadMoney.Instance; }

}
