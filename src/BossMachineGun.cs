/*
 * Boss gun that fires only when Shoot is called from outside. Update counts a cooldown down each
 * frame, and each allowed shot spawns an optional muzzle animation parented to the gun and an
 * optional pooled bullet.
 */
using UnityEngine;

public class BossMachineGun : MonoBehaviour
{
    public GameObject Bullet;
    public GameObject AnimFireShoot;

    public int Damage = 50;

    public float ShootingRate = 0.3f;

    //cooldown for the next shoot
    private float m_shoot_cooldown;

    void Awake()
    {
    }

    void Update()
    {
        //cooldown
        if (m_shoot_cooldown > 0)
        {
            m_shoot_cooldown -= Time.deltaTime;
        }
    }

    // Create a new projectile if possible
    public void Shoot()
    {
        if (m_shoot_cooldown <= 0)
        {
            // Resetting to ShootingRate caps the rate: at 0.3 the gun fires at most about three
            // times a second, however often Shoot is called.
            m_shoot_cooldown = ShootingRate;
            if (AnimFireShoot)
            {
                GameObject go = SimplePool.Spawn(AnimFireShoot, transform.position,
                    transform.rotation);
                go.transform.parent = transform;
            }

            // Create a new bullet
            if (Bullet)
            {
                GameObject go = SimplePool.Spawn(Bullet, transform.position,
                    transform.rotation);
                // Integer Random.Range excludes its max, so the spread is -2, -1, 0 or 1 degrees.
                go.transform.Rotate(new Vector3(0, 0, Random.Range(-2, 2)));
            }
        }
    }
}
