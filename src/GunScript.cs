/*
 * Fires a projectile from the gun sprite's tip on a cooldown, and can also show a muzzle flash in
 * front and an exhaust puff behind. Start caches sprite bounds so Shoot can place each spawned
 * object just past the gun's edge. Update counts the cooldown down, and Shoot resets it to the
 * inherited ShootingRate. Bullets come from SimplePool and take the inherited Damage.
 */
using UnityEngine;

public class GunScript : AbstractGunScript {
	public GameObject Bullet;
	public GameObject AnimFireShoot;
	public GameObject AnimExhaust;

	float m_shoot_cooldown;

	Bounds m_bound_bullet, m_bounds_gun, m_bound_fire_shoot, m_bound_exhaust;

	void Start() {
		m_shoot_cooldown = 0.0f;
		// Bounds are read only for assigned prefabs; Shoot likewise skips the flash and exhaust
		// when they are unassigned.
		m_bounds_gun = GetComponent<SpriteRenderer>().sprite.bounds;
		if(Bullet) {
			m_bound_bullet = Bullet.GetComponent<SpriteRenderer>().sprite.bounds;
		}
		if(AnimFireShoot) {
			m_bound_fire_shoot = AnimFireShoot.GetComponent<SpriteRenderer>().sprite.bounds;
		}
		if(AnimExhaust) {
			m_bound_exhaust = AnimExhaust.GetComponent<SpriteRenderer>().sprite.bounds;
		}
	}

	void Update() {
		// Decrementing stops at or below zero, so the value can end slightly negative; Shoot only
		// tests for <= 0.
		if(m_shoot_cooldown > 0) {
			m_shoot_cooldown -= Time.deltaTime;
		}
	}

	public override void Shoot() {
		if(m_shoot_cooldown <= 0) {
			m_shoot_cooldown = ShootingRate;
			// if have boom shoot
			if(AnimFireShoot) {
				GameObject L_fire_shoot = SimplePool.Spawn(AnimFireShoot, transform.position, transform.rotation);
				L_fire_shoot.transform.parent = transform;
				// The offset along up is the gun's half-height plus the flash's half-height, each
				// scaled. A gun with scale 1 and extents 0.5 and a flash with scale 2 and extents
				// 0.25 give 1.0, so the flash's near edge meets the gun tip.
				L_fire_shoot.transform.position += transform.up*(transform.localScale.y*m_bounds_gun.extents.y + AnimFireShoot.transform.localScale.y*m_bound_fire_shoot.extents.y);
			}
			// sound
			Singleton<SoundManager>.Instance.PlaySound(SoundShoot, Random.Range (0.5f, 1f));
			// fire barel
			GameObject L_bullet = SimplePool.Spawn(Bullet, transform.position + transform.up*(transform.localScale.y*m_bounds_gun.extents.y + Bullet.transform.localScale.y*m_bound_bullet.extents.y), transform.rotation);
			// A random tilt of up to 2 degrees either way gives shots a small spread.
			L_bullet.transform.Rotate(new Vector3(0, 0, Random.Range(-2f, 2f)));
			AbstractDamage L_dam = L_bullet.transform.GetComponent<AbstractDamage>();
			if(L_dam != null) {
				L_dam.Damage = Damage;
			}
			// spawn smoke
			if(AnimExhaust) {
				GameObject L_exhaust = SimplePool.Spawn(AnimExhaust, transform.position, transform.rotation);
				L_exhaust.transform.parent = transform;
				// Subtracting the same kind of offset puts the exhaust behind the gun's rear edge.
				L_exhaust.transform.position -= transform.up*(transform.localScale.y*m_bounds_gun.extents.y + AnimExhaust.transform.localScale.y*m_bound_exhaust.extents.y);
			}
		}
	}

}
