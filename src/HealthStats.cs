/*
 * Keeps an enemy's health and reacts to damage events raised by the DamageScript on the same
 * object. It flashes the body sprite, posts a floating number and a health update through
 * Messenger, and sets the object burning at low health. At zero it drops score and coins, plays
 * effects and returns itself to the pool. Health is reset and the event subscription made on every
 * enable, so pooled reuse starts fresh.
 */
using UnityEngine;
using System.Collections;


public class HealthStats : MonoBehaviour {

    public GameObject m_crater;
    public GameObject m_anim_explosion;

    public float m_health = 100;
    private float m_max_health = 100;
    private bool m_is_immortal;
    public bool Imortal
    {
        get { return m_is_immortal; }
        set { m_is_immortal = value; }
    }

    // loot score
    ScoreThrowValue m_score_script;

    // damage resist
    private DamageScript m_ds;

    // burn script
    private FlamethrowerScript m_burning;

    // throw money
    protected MoneyThrow m_money_throw;

    // body sprite for blinking
    private SpriteRenderer m_body_sprite_renderer;

    public string SoundDead = "expl";

    void Awake()
    {
        // The inspector's starting health becomes the maximum that each enable restores.
        m_max_health = m_health;
        m_ds = GetComponent<DamageScript>();
        m_score_script = GetComponent<ScoreThrowValue>();
        // Requires children named burning/ParticleFlames and body. The later calls use these
        // without null checks, as they do the ScoreThrowValue.
        m_burning = transform.Find("burning").Find("ParticleFlames").GetComponent<FlamethrowerScript>();
        m_body_sprite_renderer = transform.Find("body").GetComponent<SpriteRenderer>();
        m_money_throw = GetComponent<MoneyThrow>();
    }

    // Use this for initialization
    void Start() { }

    void OnEnable()
    {
        m_health = m_max_health;
        m_burning.SetPlayFire(false);
        m_body_sprite_renderer.material.color = Color.white;

        if (m_ds)
        {
            // Subscribing here and unsubscribing in OnDisable keeps a despawned pooled object from
            // still taking hits.
            m_ds.DelegateOnDamage += SlotOnDamage;
        }
    }

    void OnDisable()
    {
        if (m_ds)
        {
            m_ds.DelegateOnDamage -= SlotOnDamage;
        }
    }

    public void SlotOnDamage(float d, Constants.TypeObjectDamage t, Constants.TypeDamage td)
    {
        // Damage tagged with the PLAYER bit is ignored. The explosion default ALL is a separate
        // bit, so it does get through.
        if ((t & Constants.TypeObjectDamage.PLAYER) == Constants.TypeObjectDamage.PLAYER)
        {
            return;
        }

        // Immortal
        if (m_is_immortal)
        {
            // Immortal objects flash blue and lose no health.
            StopCoroutine(blink_blue());
            StartCoroutine(blink_blue());
            return;
        }

        StopCoroutine(blink_red());
        StartCoroutine(blink_red());

        Messenger<Vector3, string>.Broadcast("TxN", transform.position, d.ToString("0"));

        m_health = m_health - d;
        Messenger<float, float>.Broadcast("EHP", m_health, m_max_health);

        // Example: with max 100, the fire starts once health drops below 20. It is only started if
        // it is not already playing.
        if (m_health < m_max_health * 20 / 100 && !m_burning.is_playning())
        {
            m_burning.SetPlayFire(true);
        }

        if (m_health <= 0)
        {
            // child -> null, object remove level
            transform.parent = null;

            m_burning.SetPlayFire(false);

            // score and money
            m_score_script.TrowScore();
            if (m_money_throw != null)
                m_money_throw.TrowMoney();

            // defaut DeadSound == "expl"
            Singleton<SoundManager>.Instance.PlaySound(SoundDead, Random.Range(0.5f, 1f));

            Messenger.Broadcast("BOOM");

            // Anim Explosion
            if (m_anim_explosion)
            {
                SimplePool.Spawn(m_anim_explosion, transform.position, transform.rotation);
            }

            // Crater
            if (m_crater != null)
            {
                SimplePool.Spawn(m_crater, transform.position, transform.rotation);
            }

            // The explosion animation and crater are spawned at the final position before the
            // object itself goes back to the pool.
            SimplePool.Despawn(gameObject);
        }
    }

    /// <summary>
    /// Tints the body material red for 0.1 s, then back to white.
    /// </summary>
    IEnumerator blink_red()
    {
        m_body_sprite_renderer.material.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        m_body_sprite_renderer.material.color = Color.white;
    }

    IEnumerator blink_blue()
    {
        m_body_sprite_renderer.material.color = Color.blue;
        yield return new WaitForSeconds(0.1f);
        m_body_sprite_renderer.material.color = Color.white;
    }
}
