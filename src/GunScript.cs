using UnityEngine;

public class GunScript : AbstractGunScript {
	public GameObject Bullet;
	public GameObject AnimFireShoot;
	public GameObject AnimExhaust;

	float m_shoot_cooldown;

	Bounds m_bound_bullet, m_bounds_gun, m_bound_fire_shoot, m_bound_exhaust;

	void Start() {
		m_shoot_cooldown = 0.0f;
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
		if(m_shoot_cooldown > 0) {
			m_shoot_cooldown -= Time.deltaTime;
		}
	}

	public override void Shoot() {
		if(m_shoot_cooldown <= 0) {
			m_shoot_cooldown = ShootingRate;
			// if have boom shoot
			if(AnimFireShoot) {
				GameObject L_tmp = SimplePool.Spawn(AnimFireShoot, transform.position, transform.rotation);
				L_tmp.transform.parent = transform;
				L_tmp.transform.position += transform.up*(transform.localScale.y*m_bounds_gun.extents.y + AnimFireShoot.transform.localScale.y*m_bound_fire_shoot.extents.y);
			}
			// sound
			Singleton<SoundManager>.Instance.PlaySound(SoundShoot, Random.Range (0.5f, 1f));
			// fire barel
			GameObject L_obj = SimplePool.Spawn(Bullet, transform.position + transform.up*(transform.localScale.y*m_bounds_gun.extents.y + Bullet.transform.localScale.y*m_bound_bullet.extents.y), transform.rotation);
			L_obj.transform.Rotate(new Vector3(0, 0, Random.Range(-2f, 2f)));
			AbstractDamage L_dam = L_obj.transform.GetComponent<AbstractDamage>();
			if(L_dam != null) {
				L_dam.Damage = Damage;
			}
			// spawn smoke
			if(AnimExhaust) {
				GameObject L_tmp = SimplePool.Spawn(AnimExhaust, transform.position, transform.rotation);
				L_tmp.transform.parent = transform;
				L_tmp.transform.position -= transform.up*(transform.localScale.y*m_bounds_gun.extents.y + AnimExhaust.transform.localScale.y*m_bound_exhaust.extents.y);
			}
		}
	}

}
