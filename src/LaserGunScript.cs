/*
 * Shoots on the same cooldown as the bullet gun, but always spawns a muzzle flash and has no
 * exhaust or spread. The bullet spawns at the gun tip and takes the inherited Damage if it carries
 * an AbstractDamage component.
 */
using UnityEngine;

public class LaserGunScript : AbstractGunScript {
	public GameObject Bullet;
	public GameObject AnimFireShoot;

	float m_shoot_cooldown;

	Bounds m_bounds_gun, m_bound_fire_shoot;

	void Start() {
		m_shoot_cooldown = 0.0f;
		m_bounds_gun = GetComponent<SpriteRenderer>().sprite.bounds;
		if(AnimFireShoot) {
			m_bound_fire_shoot = AnimFireShoot.GetComponent<SpriteRenderer>().sprite.bounds;
		}
	}

	void Update() {
		if(m_shoot_cooldown > 0) {
			m_shoot_cooldown -= Time.deltaTime;
		}
	}

	public override void Shoot() {
		if(m_shoot_cooldown <= 0) {
			m_shoot_cooldown = ShootingRate;
			GameObject L_fire_shoot = SimplePool.Spawn(AnimFireShoot, transform.position, transform.rotation);
			// The flash is parented to the gun so it moves with the gun while its animation plays.
			L_fire_shoot.transform.parent = transform;
			L_fire_shoot.transform.position += transform.up*(transform.localScale.y*m_bounds_gun.extents.y + AnimFireShoot.transform.localScale.y*m_bound_fire_shoot.extents.y);
			// sound
			Singleton<SoundManager>.Instance.PlaySound(SoundShoot, Random.Range (0.5f, 1f));
			// fire barel
			GameObject L_bullet = SimplePool.Spawn(Bullet, transform.position + transform.up*(transform.localScale.y*m_bounds_gun.extents.y), transform.rotation);
			AbstractDamage L_dam = L_bullet.transform.GetComponent<AbstractDamage>();
			if(L_dam != null) {
				L_dam.Damage = Damage;
			}
		}
	}
}
