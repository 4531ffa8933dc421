/*
 * Keeps a flame effect playing while Shoot keeps being called. Each call resets m_cooldown to
 * m_shooting_rate and starts the particles if they are idle. Update stops them once the cooldown
 * reaches zero, about 2 seconds after the last call with the default.
 */
using UnityEngine;

public class GunFlamethrowerScript : AbstractGunScript
{
    public GameObject m_fire;
    public float m_shooting_rate = 2;
    public float m_position_fire = 0.1f;

    // PRIVATE
    private float m_cooldown;
    private FlamethrowerScript m_flamethrower_script;
 
    
     private bool m_is_shooting;
    //END PRIVATE

    // UNTIY FUNCTION
    void Start()
    {
        Bounds bounds_gun = GetComponent<SpriteRenderer>().sprite.bounds;

        // The prefab field is overwritten with the spawned instance, parented to the gun just past
        // its tip.
        m_fire = SimplePool.Spawn(m_fire, transform.position, transform.rotation);
        m_fire.transform.parent = transform;
        m_fire.transform.position += transform.up * ( transform.localScale.y * bounds_gun.extents.y + m_position_fire);

        m_flamethrower_script = m_fire.GetComponentInChildren<FlamethrowerScript>();
    }
    
    void OnEnable()
    {
        m_cooldown = 0.0f;
    }

    void Update()
    {
        if (m_cooldown > 0.0f) 
        {
            m_cooldown -= Time.deltaTime;

            if (m_cooldown <= 0.0f)
            {
                m_flamethrower_script.SetPlayFire(false);

                m_is_shooting = false;
            }

        }
    }
    //END UNITY FUNCTION

    // METHODS
    public override void Shoot() 
    {     
        m_cooldown = m_shooting_rate;

        if (!m_is_shooting)
        {
            m_is_shooting = true;
            m_flamethrower_script.SetPlayFire(true);
        }        
    }
    //END METHODS
}
