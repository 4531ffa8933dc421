/*
 * Spins a small turret for a given time while firing pooled bullets from its SmallGun/Pos child,
 * limited by a cooldown that falls each frame.
 */
using System.Collections;
using UnityEngine;

public class BossSmallTurret : MonoBehaviour
{
	public int Damage = 35;

	public float m_speed_rot = 180.5f;

	public GameObject Bullet;

	public GameObject AnimFireShoot;

	private Transform m_start_pos_bullet;

	private float m_shoot_cooldown;

	public float ShootingRate = 0.1f;

	private void Awake()
	{
		m_start_pos_bullet = base.transform.Find("SmallGun/Pos");
	}

	public void Attack(bool value, float time)
	{
		// Any running spin is cancelled first, so a new call restarts the timer; false only stops.
		StopAllCoroutines();
		if (value)
		{
			StartCoroutine(RotateAndShoot(time));
		}
	}

	private IEnumerator RotateAndShoot(float time)
	{
		float ElapsedTime = 0f;
		float TotalTime = time;
		Vector3 rot_dir = new Vector3(0f, 0f, 1f);
		// Values 51 to 99 reverse the spin, so clockwise has 49 chances in 100.
		if (UnityEngine.Random.Range(0, 100) > 50)
		{
			rot_dir = new Vector3(0f, 0f, -1f);
		}
		while (ElapsedTime < TotalTime)
		{
			ElapsedTime += Time.deltaTime;
			// Spins at m_speed_rot degrees per second and calls Shoot each frame; the cooldown
			// decides which calls fire.
			base.transform.Rotate(rot_dir * m_speed_rot * Time.deltaTime);
			Shoot();
			yield return null;
		}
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
			// Jitter of up to 0.02 s, so shots come roughly every 0.08 to 0.12 s with the default
			// rate.
			m_shoot_cooldown = ShootingRate + UnityEngine.Random.Range(-0.02f, 0.02f);
			if (AnimFireShoot)
			{
				GameObject fire_shoot = SimplePool.Spawn(AnimFireShoot, m_start_pos_bullet.position, base.transform.rotation);
				fire_shoot.transform.parent = base.transform;
			}
			if (Bullet)
			{
				GameObject bullet = SimplePool.Spawn(Bullet, m_start_pos_bullet.position, base.transform.rotation);
				bullet.transform.Rotate(new Vector3(0f, 0f, UnityEngine.Random.Range(-2, 2)));
			}
		}
	}
}
