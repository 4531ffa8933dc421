/*
 * Twin-barrel gun: Shoot fires the +right barrel at once and starts TwoShoot, which fires the
 * -right barrel half a cooldown later. Each shot spawns a muzzle flash parented to the gun and
 * plays the shot sound with a random factor. It also spawns a bullet just past the gun's tip
 * carrying the gun's damage and, if assigned, an exhaust behind the gun. Start caches the sprite
 * bounds used for these offsets.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;

public class DblGunScript : AbstractGunScript
{
    public GameObject Bullet; // Prefab пули
    public GameObject AnimFireShoot; // анимация выстрела
    public GameObject AnimExhaust; // Выхлоп
    private float m_shoot_cooldown;
    public float m_distance_between_gun = 0.5f;
    public float m_distance_exhaust = 1;
    private Bounds m_bound_bullet;
    private Bounds m_bounds_gun;
    private Bounds m_bound_fire_shoot;
    private Bounds m_bound_exhaust;

    void Start()
    {
        m_shoot_cooldown = 0;
        // A SpriteRenderer is required here and on each assigned prefab; bounds for unassigned
        // prefabs stay zero.
        m_bounds_gun = gameObject.GetComponent<SpriteRenderer>().sprite.bounds;
        if (Bullet)
        {
            m_bound_bullet = Bullet.GetComponent<SpriteRenderer>().sprite.bounds;
        }
        if (AnimFireShoot)
        {
            m_bound_fire_shoot = AnimFireShoot.GetComponent<SpriteRenderer>().sprite.bounds;
        }
        if (AnimExhaust)
        {
            m_bound_exhaust = AnimExhaust.GetComponent<SpriteRenderer>().sprite.bounds;
        }
    }

    void Update()
    {
        if (m_shoot_cooldown > 0)
        {
            m_shoot_cooldown -= Time.deltaTime;
        }
    }

    public override void Shoot()
    {
        // Update counts this down, so calls made while it is above 0 do nothing.
        if (m_shoot_cooldown <= 0)
        {
            m_shoot_cooldown = ShootingRate;

            // 2 выстрела
            StopAllCoroutines();
            // The coroutine runs to its first yield immediately and reads m_shoot_cooldown just
            // after it was set, so with ShootingRate 0.8 the second barrel fires 0.4 s later.
            StartCoroutine("TwoShoot");

            // Анимация выстрела
            GameObject fireShoot = SimplePool.Spawn(AnimFireShoot, transform.position, transform.rotation);
            fireShoot.transform.parent = transform;
            // Shifting by the gun's scaled half-height plus the flash's scaled half-height places
            // the flash at the muzzle. For example, gun scale 1 with extent 0.5 and flash scale 1
            // with extent 0.25 gives 0.75 units.
            fireShoot.transform.position += transform.up * ((transform.localScale.y * m_bounds_gun.extents.y) + (AnimFireShoot.transform.localScale.y * m_bound_fire_shoot.extents.y));
            fireShoot.transform.position += transform.right * m_distance_between_gun;

            Singleton<SoundManager>.Instance.PlaySound(this.SoundShoot, UnityEngine.Random.Range(0.5f, 1f));

            // Пуля
            GameObject bullet = SimplePool.Spawn(Bullet, transform.position + transform.up * ((transform.localScale.y * m_bounds_gun.extents.y) + (Bullet.transform.localScale.y * m_bound_bullet.extents.y)), transform.rotation);
            bullet.transform.position += transform.right * m_distance_between_gun;
            AbstractDamage bullet_damage = bullet.transform.GetComponent<AbstractDamage>();
            if (bullet_damage != null)
            {
                bullet_damage.Damage = m_damage;
            }

            if (AnimExhaust)
            {
                GameObject exhaust = SimplePool.Spawn(AnimExhaust, transform.position, transform.rotation);
                exhaust.transform.parent = transform;
                // The exhaust moves the opposite way, behind the gun, scaled by
                // m_distance_exhaust; its offset uses the exhaust's own scale and bounds.
                exhaust.transform.position -= transform.up * ((transform.localScale.y * m_bounds_gun.extents.y) + (AnimExhaust.transform.localScale.y * m_bound_exhaust.extents.y)) * m_distance_exhaust;
                exhaust.transform.position += transform.right * m_distance_between_gun;
            }
        }
    }

    IEnumerator TwoShoot()
    {
        // WaitForSeconds follows scaled time, so while Pause holds timeScale at 0 the second shot
        // waits.
        yield return new WaitForSeconds(m_shoot_cooldown / 2);
        GameObject anim_fire_shoot_2 = SimplePool.Spawn(AnimFireShoot, transform.position, transform.rotation);
        anim_fire_shoot_2.transform.parent = transform;
        anim_fire_shoot_2.transform.position += transform.up * ((transform.localScale.y * m_bounds_gun.extents.y) + (AnimFireShoot.transform.localScale.y * m_bound_fire_shoot.extents.y));
        anim_fire_shoot_2.transform.position -= transform.right * m_distance_between_gun;

        Singleton<SoundManager>.Instance.PlaySound(this.SoundShoot, UnityEngine.Random.Range(0.5f, 1f));

        // Пуля
        GameObject bullet_2 = SimplePool.Spawn(Bullet, transform.position + transform.up * ((transform.localScale.y * m_bounds_gun.extents.y) + (Bullet.transform.localScale.y * m_bound_bullet.extents.y)), transform.rotation);
        bullet_2.transform.position -= transform.right * m_distance_between_gun;
        AbstractDamage bullet_damage = bullet_2.transform.GetComponent<AbstractDamage>();
        if (bullet_damage != null)
        {
            bullet_damage.Damage = Damage;
        }

        if (AnimExhaust)
        {
            GameObject exhaust = SimplePool.Spawn(AnimExhaust, transform.position, transform.rotation);
            exhaust.transform.parent = transform;
            exhaust.transform.position -= transform.up * ((transform.localScale.y * m_bounds_gun.extents.y) + (AnimExhaust.transform.localScale.y * m_bound_exhaust.extents.y)) * m_distance_exhaust;
            exhaust.transform.position -= transform.right * m_distance_between_gun;
        }
    }
}
