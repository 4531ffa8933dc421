/*
 * Holds an enemy's health and reacts to DamageScript hits. Damage tagged PLAYER is ignored. Other
 * damage shows a number, lowers health and broadcasts it. At zero, the enemy plays a sound, spawns
 * an explosion, returns to SimplePool and throws score and money. Awake stores the inspector
 * health as the maximum and OnEnable refills it, so pooled enemies return at full health.
 */
using UnityEngine;

public class EnemyStatsScript : MonoBehaviour
{
    // COMPONENTS
    protected AbstractGunScript[] m_guns_script;

    protected DamageScript m_ds;

    protected ScoreThrowValue m_score_script;
    protected MoneyThrow m_money_throw;
    // END COMPONENTS
    
    // STATIC PUBLIC
    public GameObject AnimExplosion;
    // END STATIC PUBLIC

    public float m_health = 40;
    public float m_BaseSpeed = 800;
    private static int c = 0;
    public float m_BaseRotation = 2.0f;
    public int m_damage = 10;
    protected float m_max_health = 40;
    
    private void Awake()
    {
        m_ds = GetComponent<DamageScript>();
        m_score_script = GetComponent<ScoreThrowValue>();
        m_money_throw = GetComponent<MoneyThrow>();
        
        // Captured before Init runs, so changes Init makes to m_health don't become the maximum.
        m_max_health = m_health;

        Init();
    }

    public virtual void Init()
    {
        
    }

    private void OnEnable()
    {
        m_health = m_max_health;

        if (m_ds)
        {
            m_ds.DelegateOnDamage += SlotOnDamage;
        }
    }

    private void OnDisable()
    {
        if (m_ds)
        {
            m_ds.DelegateOnDamage -= SlotOnDamage;
        }
    }

    void Start()
    {
        // Start runs once, so m_damage is pushed to the guns only then.
        m_guns_script = transform.Find("turret/gun").GetComponentsInChildren<AbstractGunScript>();
        
        for (int i = 0; i < m_guns_script.Length; i++) 
        {
            m_guns_script[i].Damage = m_damage;
        }

        if (m_health < 0)
        {
            m_health = 1;
        }
    }

    public virtual void SlotOnDamage(float d, Constants.TypeObjectDamage t, Constants.TypeDamage td)
    {
        // Flag test: any type that includes the PLAYER bit is skipped, even when other bits are
        // set.
        if ((t & Constants.TypeObjectDamage.PLAYER) == Constants.TypeObjectDamage.PLAYER)
        {
            return;
        }

        Messenger<Vector3, string>.Broadcast("TxN", transform.position, d.ToString("0"));
        m_health -= d;
        Messenger<float, float>.Broadcast("EHP", m_health, m_max_health);

        if (m_health <= 0) 
        {
            Singleton<SoundManager>.Instance.PlaySound("Expl7", Random.Range(0.5f, 1.0f));

            SimplePool.Spawn(AnimExplosion, transform.position, transform.rotation);
            
            // set parent to null for object not moved with the vehicle
            transform.parent = null;

            // destroy vehicle
            SimplePool.Despawn(gameObject);
            
            m_score_script.TrowScore();

            if (m_money_throw != null)
            {
                m_money_throw.TrowMoney();
            }
        }
    }



}
