/*
 * Drives a pooled bullet forward along its up axis and retires it when its lifetime runs out or it
 * hits a non-trigger collider. On a hit, an object with DamageScript takes a random amount between
 * the minimum and maximum damage. Random.Range(0, 100) yields 0 to 99, so the maximum doubles one
 * time in 100. Bullets of type ENEMY have both bounds scaled by the two EffectSystem multipliers.
 * Retiring plays a sound and can push or damage everything within ExplosionRadius. It may
 * broadcast a camera shake, spawns the explosion animation and returns the bullet to the pool.
 */
using UnityEngine;
using System;

public class BulletScript : AbstractDamage
{
    public float Speed = 5.0f;
    public float TimeLeft = 3.0f;
    public bool IsExplosion = true;
    public float ExplosionForce = 400f;
    public float ExplosionRadius = 1f;
    public GameObject AnimExplosion; // анимация взрыва

    public Constants.TypeDamage type_damage = Constants.TypeDamage.PHYSICAL;
    public string SoundExpl = "Expl1";
    private Rigidbody2D m_rb2d;
    private float m_left_cooldown;
    public bool m_is_damage_explosion = false;
    public bool m_is_camera_shake = false;
    private float m_camera_shake = 0.2f;
    public Constants.TypeObjectDamage m_damage_object = Constants.TypeObjectDamage.PLAYER;
    public Constants.TypeObjectDamage TypeObject
    {
        get
        {
            return m_damage_object;
        }
        set
        {
            m_damage_object = value;
        }
    }
    /// <summary>
    /// The lifetime resets here because pooled bullets are re-enabled rather than recreated, and
    /// Start runs only once.
    /// </summary>
    void OnEnable()
    {
        m_left_cooldown = TimeLeft;
    }

    // Use this for initialization
    void Start () {
        m_rb2d = GetComponent<Rigidbody2D>();

    }

    void Update()
    {
        m_left_cooldown -= Time.deltaTime;
    }

    void FixedUpdate()
    {
        // Velocity is reapplied every physics step, so the bullet keeps constant speed along its
        // current facing.
        m_rb2d.velocity = transform.up * Speed;
        if (m_left_cooldown <= 0)
        {
            destroy_bullet();
        }
    }

    void OnTriggerEnter2D(Collider2D otherCollider)
    {
        // Trigger colliders are ignored; only solid colliders stop the bullet.
        if (otherCollider.isTrigger)
            return;
        var damage_script = otherCollider.gameObject.GetComponent<DamageScript>();
        if (damage_script)
        {
            float min_damage = m_min_damage;
            float max_damage = Damage;
            if (UnityEngine.Random.Range(0, 100) == 1)
            {
                max_damage += max_damage;
            }
            if (m_damage_object == Constants.TypeObjectDamage.ENEMY) {
                min_damage *= EffectSystem.ADD_DAMAGE;
                max_damage *= EffectSystem.ADD_DAMAGE;
                min_damage *= EffectSystem.ADD_DAMAGE_2;
                max_damage *= EffectSystem.ADD_DAMAGE_2;
            }
            damage_script.Damage(UnityEngine.Random.Range(min_damage, max_damage), m_damage_object, type_damage);
        }
        destroy_bullet();
    }

    private void destroy_bullet()
    {
        if(this.SoundExpl != string.Empty)
            Singleton<SoundManager>.Instance.PlaySound(this.SoundExpl, UnityEngine.Random.Range(0.8f, 1f));
        if (IsExplosion)
        {
            Vector3 pos = transform.position;
            if (m_is_damage_explosion)
            {
                CommonFunctions.ExplosionDamageAndForceALL(ExplosionForce, pos, ExplosionRadius, Damage, m_damage_object);
            }
            else { 
                CommonFunctions.ExplosionForceALL(ExplosionForce, pos, ExplosionRadius);
            }
        }
        if (m_is_camera_shake)
        {
            Messenger<float>.Broadcast("BM", m_camera_shake);
        }
        if (AnimExplosion != null)
        {
            SimplePool.Spawn(AnimExplosion, transform.position, transform.rotation);
        }
        SimplePool.Despawn(this.gameObject);
    }
}
