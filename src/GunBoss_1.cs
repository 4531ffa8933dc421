/*
 * Gives BossManager_1 one call per weapon by locating the laser, two machine guns, two rocket guns
 * and the small turret under fixed child names in Awake and forwarding each call to them.
 */
using UnityEngine;

public class GunBoss_1 : AbstractGunScript
{
	private LaserGun m_laser_gun;

	private BossMachineGun m_machine_gun_1;

	private BossMachineGun m_machine_gun_2;

	private BossRocketGun m_rocket_gun_1;

	private BossRocketGun m_rocket_gun_2;

	private BossSmallTurret m_small_turret;

	private void Awake()
	{
		m_laser_gun = base.transform.Find("LaserGun").GetComponent<LaserGun>();
		m_machine_gun_1 = base.transform.Find("MashineGun_1").GetComponent<BossMachineGun>();
		m_machine_gun_2 = base.transform.Find("MashineGun_2").GetComponent<BossMachineGun>();
		m_rocket_gun_1 = base.transform.Find("RocketGun_1").GetComponent<BossRocketGun>();
		m_rocket_gun_2 = base.transform.Find("RocketGun_2").GetComponent<BossRocketGun>();
		m_small_turret = base.transform.Find("SmallTurret").GetComponent<BossSmallTurret>();
	}

	public void LaserEnable(bool value)
	{
		if (value)
		{
			m_laser_gun.StartLaser();
		}
		else
		{
			m_laser_gun.StopLaser();
		}
	}

	public void ShootMachineGun_1()
	{
		m_machine_gun_1.Shoot();
	}

	public void ShootMachineGun_2()
	{
		m_machine_gun_2.Shoot();
	}

	public void ShootRocket_1()
	{
		m_rocket_gun_1.Shoot();
	}

	public void ShootRocket_2()
	{
		m_rocket_gun_2.Shoot();
	}

	public void SetAttackSmallGun(float time)
	{
		// The turret spins and fires for time seconds, then stops by itself.
		m_small_turret.Attack(value: true, time);
	}

	/// <summary>
	/// The base-class shot fires both machine guns at once.
	/// </summary>
	public override void Shoot()
	{
		m_machine_gun_1.Shoot();
		m_machine_gun_2.Shoot();
	}
}
