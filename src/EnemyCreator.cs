/*
 * Spawn point that creates one pooled enemy tank and then deactivates itself. It fires in Awake
 * when is_immediately_create is set, otherwise when something enters its trigger. It first
 * reparents itself under the Enemy child of the first object tagged Level. The tank takes this
 * point's position and rotation and gets health, speed and damage overrides only where those
 * fields are positive. It also receives the configured AI state and is placed under the same Enemy
 * layer.
 */
using UnityEngine;

public class EnemyCreator : MonoBehaviour {
    public GameObject m_enemy_tank;
    public bool is_immediately_create = false;
    public float m_time_check_in_camera = 1f;
    /// <summary>
    /// Any value of 0 or below, such as the default -1, keeps the prefab's own value; m_speed and
    /// m_damage behave the same way.
    /// </summary>
    public int m_healt = -1;
    public int m_speed = -1;
    private GameObject m_level;
    private Transform m_layer_enemy;
    public TankEnemyAI.StateTank m_state_tank = TankEnemyAI.StateTank.MOVE_WAYPOINTS;
    public int m_damage = 0;
    EnemyStatsScript m_enemy_stats;
    TankEnemyAI m_tank_enemy_ai;

    private void find_level_object(){
        var levels = GameObject.FindGameObjectsWithTag("Level");
        if (levels.Length > 0)
        {
            m_level = levels[0];
        }

        if (m_level != null)
        {
            m_layer_enemy = m_level.transform.Find("Enemy");
            gameObject.transform.parent = m_layer_enemy;
        }
    }

    private void Awake()
    {
        if (m_level == null)
        {
            find_level_object();
        }

        if(is_immediately_create)
        {
            create_enemy();
            gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start () {
       
    }
	
	/// <summary>
	/// Deactivating right after spawning means each point produces a single enemy.
	/// </summary>
	void OnTriggerEnter2D(Collider2D otherCollider) {
        create_enemy();
        gameObject.SetActive(false);
    }

    void create_enemy() {
        var enemy = SimplePool.Spawn(m_enemy_tank, transform.position, transform.rotation);
        if (enemy != null)
        {
            m_enemy_stats = enemy.transform.GetComponent<EnemyStatsScript>();
            if (m_enemy_stats != null && m_healt > 0)
            {
                m_enemy_stats.m_health = m_healt;
            }
            if (m_enemy_stats != null && m_speed > 0)
            {
                m_enemy_stats.m_BaseSpeed = m_speed;
            }
            if(m_enemy_stats != null && m_damage > 0)
            {
                m_enemy_stats.m_damage = m_damage;
            }

            m_tank_enemy_ai = enemy.transform.GetComponent<TankEnemyAI>();
            if (m_tank_enemy_ai != null)
            {
                m_tank_enemy_ai.set_state(m_state_tank);
            }
        }
        if (enemy && m_layer_enemy)
        {
            enemy.transform.parent = m_layer_enemy.transform;
        }
        transform.parent = null;
        gameObject.SetActive(false);
    }
}
