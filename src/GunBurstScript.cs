/*
 * Fires bursts of pooled bullets. Shoot is accepted only when the cooldown has run out and no
 * burst is running. It starts a coroutine that spawns a bullet, with an optional muzzle flash and
 * exhaust, every m_time_shoot seconds until m_time_max_shoot. The coroutine then sets the cooldown
 * to ShootingRate, which Update counts down.
 */
using System;
using UnityEngine;
public class GunBurstScript : AbstractGunScript
{
    public float m_time_shoot = 0.1f;
    public float m_time_max_shoot = 0.5f;
    
    private float m_shoot_cooldown;

    private Bounds m_bound_bullet;
    private Bounds m_bounds_gun;
    private Bounds m_bound_fire_shoot;
    private Bounds m_bound_exhaust;

    private bool m_is_shoot;

    // STATIC PUBLIC
    public GameObject Bullet;
    public GameObject AnimFireShoot;
    public GameObject AnimExhaust;
    // END STATIC PUBLIC

    // UNITY FUNCTIONS
    void Start () 
    {
        m_shoot_cooldown = 0.0f;

        //base bound of gun
        m_bounds_gun = GetComponent<SpriteRenderer>().sprite.bounds;

        // needs for translate bullet on gun translate
        if (Bullet)
        {
            m_bound_bullet = Bullet.GetComponent<SpriteRenderer>().sprite.bounds;
        }
        
        // needs for translate anim_fire_shoot on gun translate
        if (AnimFireShoot)
        {
            m_bound_fire_shoot = AnimFireShoot.GetComponent<SpriteRenderer>().sprite.bounds;
        }

        // needs for translate anim_exhaust on gun translate
        if (AnimExhaust)
        {
            m_bound_exhaust = AnimExhaust.GetComponent<SpriteRenderer>().sprite.bounds;
        }
    }

    void OnEnable()
    {
        // Cleared on enable so a burst cut off by deactivation can't leave Shoot blocked.
        m_is_shoot = false;
    }

    private void Update()
    {
        // check time to shot
        if (m_shoot_cooldown > 0.0f) 
        {
            m_shoot_cooldown -= Time.deltaTime;
        }
    }
    // END UNITY FUNCTIONS

    // METHODS
    public override void Shoot() 
    {
        // check time for shoot (reloading)
        if (m_shoot_cooldown <= 0.0f && !m_is_shoot) 
        {      
            StartCoroutine(StartShoot());
        } 
    }

    System.Collections.IEnumerator StartShoot() 
    {
        m_is_shoot = true;
        // With the defaults 0.1 and 0.5, shots fire at curr_time 0, 0.1, 0.2, 0.3 and 0.4, five in
        // all.
        float curr_time = 0.0f;

        for (;;)
        {
            if (curr_time >= m_time_max_shoot)
            {
                // The cooldown begins only after the burst ends, so bursts start about
                // m_time_max_shoot + ShootingRate seconds apart.
                m_shoot_cooldown = ShootingRate;

                m_is_shoot = false;
                
                yield break;
            }

            if (AnimFireShoot)
            {
                GameObject fire_shoot = SimplePool.Spawn(AnimFireShoot, transform.position, transform.rotation);
                fire_shoot.transform.parent = transform;
                fire_shoot.transform.position += transform.up * ( transform.localScale.y * m_bounds_gun.extents.y + (AnimFireShoot.transform.localScale.y * m_bound_fire_shoot.extents.y));
            }

            // audio
            Singleton<SoundManager>.Instance.PlaySound(SoundShoot, UnityEngine.Random.Range(0.5f, 1.0f));

            // The gun's scaled half-height plus the bullet's scaled half-height along transform.up
            // puts the bullet's rear edge at the muzzle. Bullet must be assigned, as it is used
            // here without a check.
            GameObject bullet = SimplePool.Spawn(Bullet, transform.position + transform.up * ( transform.localScale.y * m_bounds_gun.extents.y + (Bullet.transform.localScale.y * m_bound_bullet.extents.y) ), transform.rotation);
            // Integer Random.Range gives a spread of -5 to 4 degrees.
            bullet.transform.Rotate(new Vector3(0, 0, UnityEngine.Random.Range(-5, 5)));
            AbstractDamage bullet_damage = bullet.transform.GetComponent<AbstractDamage>();
            if (bullet_damage != null)
            {
                bullet_damage.Damage = Damage;
            }

            if (AnimExhaust)
            {
                GameObject exhaust = SimplePool.Spawn(AnimExhaust, transform.position, transform.rotation);
                exhaust.transform.parent = transform;
                // The same offset is subtracted, so the exhaust sits behind the gun.
                exhaust.transform.position -= transform.up * ( transform.localScale.y * m_bounds_gun.extents.y + (AnimExhaust.transform.localScale.y * m_bound_exhaust.extents.y));
            }

            curr_time += m_time_shoot;

            yield return new WaitForSeconds(m_time_shoot);
        }   
    }

    // END METHODS
}
