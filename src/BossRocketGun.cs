/*
 * Fires pooled rockets from a gun object at most once per 0.1 s; the cooldown falls each frame in
 * Update, and each shot spawns a muzzle flash, a bullet carrying this gun's damage and an exhaust
 * effect.
 */
using UnityEngine;

public class BossRocketGun : MonoBehaviour
{
	public int Damage = 120;

	public GameObject Bullet;

	public GameObject AnimFireShoot;

	public GameObject AnimExhaust;

	private Transform m_exhaust_position;

	private float m_shoot_cooldown;

	private float ShootingRate = 0.1f;

	private void Awake()
	{
		m_exhaust_position = base.transform.Find("ExhaustPosition");
	}

	private void Update()
	{
		if (m_shoot_cooldown > 0f)
		{
			m_shoot_cooldown -= Time.deltaTime;
		}
	}

	public void Shoot()
	{
		if (m_shoot_cooldown <= 0f)
		{
			m_shoot_cooldown = ShootingRate;
			if (AnimFireShoot)
			{
				GameObject fire_shoot = SimplePool.Spawn(AnimFireShoot, base.transform.position, base.transform.rotation);
				// Parenting keeps the flash attached to the gun as it turns.
				fire_shoot.transform.parent = base.transform;
			}
			if (Bullet)
			{
				GameObject bullet = SimplePool.Spawn(Bullet, base.transform.position, base.transform.rotation);
				// Integer spread of -2 to 1 degrees; the integer overload excludes the upper
				// bound.
				bullet.transform.Rotate(new Vector3(0f, 0f, UnityEngine.Random.Range(-2, 2)));
				AbstractDamage bullet_damage = bullet.transform.GetComponent<AbstractDamage>();
				if (bullet_damage != null)
				{
					bullet_damage.Damage = Damage;
				}
			}
			if (AnimExhaust)
			{
				GameObject exhaust = SimplePool.Spawn(AnimExhaust, base.transform.position, base.transform.rotation);
				exhaust.transform.parent = base.transform;
				// Exhaust is repositioned to the ExhaustPosition child after spawning at the gun's
				// origin.
				exhaust.transform.position = m_exhaust_position.position;
			}
		}
	}
}
