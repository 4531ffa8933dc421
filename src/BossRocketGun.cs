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
			if ((bool)AnimFireShoot)
			{
				GameObject gameObject = SimplePool.Spawn(AnimFireShoot, base.transform.position, base.transform.rotation);
				gameObject.transform.parent = base.transform;
			}
			if ((bool)Bullet)
			{
				GameObject gameObject2 = SimplePool.Spawn(Bullet, base.transform.position, base.transform.rotation);
				gameObject2.transform.Rotate(new Vector3(0f, 0f, UnityEngine.Random.Range(-2, 2)));
				AbstractDamage component = gameObject2.transform.GetComponent<AbstractDamage>();
				if (component != null)
				{
					component.Damage = Damage;
				}
			}
			if ((bool)AnimExhaust)
			{
				GameObject gameObject3 = SimplePool.Spawn(AnimExhaust, base.transform.position, base.transform.rotation);
				gameObject3.transform.parent = base.transform;
				gameObject3.transform.position = m_exhaust_position.position;
			}
		}
	}
}
