/*
 * Runs a boss enemy as two independent polling loops, one for movement and one for attacks, both
 * started only when the "BossActivate" message arrives. Movement rolls between standing, moving to
 * a random free point and moving towards the player, and hands actual driving to
 * TankEnemyMoveToPoint, whose IDLE report triggers the next roll. Attacks walk through a shuffled
 * list; each attack coroutine sets the state to IDLE while it runs and calls NextStateAttak when
 * done. Once BossStatsScript raises OnBurning, the next finished attack replaces this cycle with
 * one endless combined attack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossManager_1 : MonoBehaviour
{
	/// <summary>
	/// Attack states polled by UpdateStateAttak; IDLE means an attack coroutine is running,
	/// RANDOM_STATE_ATTAK means reshuffle and restart the list.
	/// </summary>
	public enum BossAttak
	{
		IDLE,
		RANDOM_STATE_ATTAK,
		RANDOM_ROCKET,
		TO_PLAYER_MACHINEGUN,
		TO_PLAYER_LASER,
		SMALL_GUN,
		RANDOM_MACHINGUN_AND_ROCKET,
		TO_PLAYER_LASER_AND_MACHINEGUN_AND_ROCKET
	}

	public delegate void Callback();

	/// <summary>
	/// IDLE means a move was handed to TankEnemyMoveToPoint and the loop waits for its IDLE report.
	/// </summary>
	private enum BossMove
	{
		IDLE,
		STAND,
		RANDOM,
		TO_PLAYER
	}

	private BossMove m_state_boss_move = BossMove.STAND;

	private BossAttak m_state_boss_attak = BossAttak.RANDOM_STATE_ATTAK;

	public float m_turret_rot_speed = 100f;

	private GunBoss_1 m_gun_boss;

	private Transform m_turret;

	private Transform m_target_player;

	private TankEnemyMoveToPoint m_move_to_point;

	private CircleCollider2D m_cc2d;

	private int m_move_to_player_count;

	private BossStatsScript m_stats_script;

	/// <summary>
	/// Attack order for one cycle, shuffled in place by RandomStateAttak; m_curr_number_attak
	/// indexes it.
	/// </summary>
	public List<BossAttak> m_list_boss_attak;

	private int m_curr_number_attak;

	private bool m_is_burning;

	public BossManager_1()
	{
		// Default attack set; values serialized in the inspector replace it.
		List<BossAttak> list = new List<BossAttak>();
		list.Add(BossAttak.TO_PLAYER_MACHINEGUN);
		list.Add(BossAttak.RANDOM_ROCKET);
		list.Add(BossAttak.SMALL_GUN);
		list.Add(BossAttak.TO_PLAYER_LASER);
		list.Add(BossAttak.RANDOM_MACHINGUN_AND_ROCKET);
		m_list_boss_attak = list;
	}

	private void Awake()
	{
		// Seeds Unity's generator from the clock ticks, truncated to int.
		UnityEngine.Random.InitState((int)DateTime.Now.Ticks);
		m_turret = base.transform.Find("turret");
		m_gun_boss = base.transform.Find("turret/gun").GetComponent<GunBoss_1>();
		m_move_to_point = GetComponent<TankEnemyMoveToPoint>();
		m_move_to_point.DelegateStateChanged += slot_move_to_point;
		m_stats_script = GetComponent<BossStatsScript>();
		// The first non-trigger circle collider is the body, whose radius sizes the path casts in
		// the move methods.
		CircleCollider2D[] circle_colliders = GetComponents<CircleCollider2D>();
		foreach (CircleCollider2D circle_collider in circle_colliders)
		{
			if (!circle_collider.isTrigger)
			{
				m_cc2d = circle_collider;
				break;
			}
		}
	}

	private void OnBurning()
	{
		m_is_burning = true;
	}

	/// <summary>
	/// Subscriptions are paired with OnDisable so a re-enabled boss does not receive the same event
	/// twice; the burning flag is reset for each activation.
	/// </summary>
	private void OnEnable()
	{
		StartCoroutine(FindPlayer());
		m_stats_script.OnBurning += OnBurning;
		m_is_burning = false;
		Messenger.AddListener("BossActivate", ActivateBoss);
	}

	private void OnDisable()
	{
		m_stats_script.OnBurning -= OnBurning;
		Messenger.RemoveListener("BossActivate", ActivateBoss);
	}

	public void ActivateBoss()
	{
		StartCoroutine(UpdateStateMove());
		StartCoroutine(UpdateStateAttak());
	}

	/// <summary>
	/// Roll 0..899: below 300 stands (1/3), 300..699 moves randomly (4/9), 700..899 goes to the
	/// player (2/9), with the attempt counter reset.
	/// </summary>
	private void RandomStateMove()
	{
		int roll = UnityEngine.Random.Range(0, 900);
		if (roll < 300)
		{
			m_state_boss_move = BossMove.STAND;
		}
		else if (roll < 700)
		{
			m_state_boss_move = BossMove.RANDOM;
		}
		else
		{
			m_move_to_player_count = 0;
			m_state_boss_move = BossMove.TO_PLAYER;
		}
	}

	/// <summary>
	/// Polls every 0.3 s; STAND waits 2 to 10 s before re-rolling, while RANDOM and TO_PLAYER retry
	/// each poll until a path is clear.
	/// </summary>
	private IEnumerator UpdateStateMove()
	{
		while (true)
		{
			switch (m_state_boss_move)
			{
				case BossMove.STAND:
					yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 10f));
					RandomStateMove();
					break;
				case BossMove.RANDOM:
					move_to_random_point();
					break;
				case BossMove.TO_PLAYER:
					move_to_player();
					break;
			}
			yield return new WaitForSeconds(0.3f);
		}
	}

	/// <summary>
	/// Fisher-Yates shuffle: each slot i swaps with a random slot from i to the end, e.g. with 5
	/// attacks slot 0 draws from 0..4, slot 4 only from itself.
	/// </summary>
	private void RandomStateAttak()
	{
		System.Random random = new System.Random();
		for (int i = 0; i < m_list_boss_attak.Count; i++)
		{
			int index = random.Next(i, m_list_boss_attak.Count);
			BossAttak value = m_list_boss_attak[i];
			m_list_boss_attak[i] = m_list_boss_attak[index];
			m_list_boss_attak[index] = value;
		}
		m_curr_number_attak = 0;
		m_state_boss_attak = m_list_boss_attak[m_curr_number_attak];
	}

	/// <summary>
	/// When burning, all coroutines of this component stop (the attack loop, the current attack and
	/// its turret rotation), movement restarts and the endless combined attack takes over;
	/// otherwise the next list entry is queued, or a reshuffle after the last one.
	/// </summary>
	private void NextStateAttak()
	{
		if (m_is_burning)
		{
			StopAllCoroutines();
			StartCoroutine(UpdateStateMove());
			StartCoroutine(ToPlayerLaserAndMachinegunAndRocket());
		}
		else if (++m_curr_number_attak >= m_list_boss_attak.Count)
		{
			m_state_boss_attak = BossAttak.RANDOM_STATE_ATTAK;
		}
		else
		{
			m_state_boss_attak = m_list_boss_attak[m_curr_number_attak];
		}
	}

	/// <summary>
	/// Starting an attack coroutine is safe to poll every 0.3 s because each attack sets the state
	/// to IDLE first, so it is started only once.
	/// </summary>
	private IEnumerator UpdateStateAttak()
	{
		while (true)
		{
			switch (m_state_boss_attak)
			{
				case BossAttak.RANDOM_STATE_ATTAK:
					RandomStateAttak();
					break;
				case BossAttak.RANDOM_ROCKET:
					StartCoroutine(AttakRandomRocket());
					break;
				case BossAttak.TO_PLAYER_MACHINEGUN:
					StartCoroutine(AttakToPlayerMachineGun());
					break;
				case BossAttak.TO_PLAYER_LASER:
					StartCoroutine(AttakToPlayerLaser());
					break;
				case BossAttak.SMALL_GUN:
					StartCoroutine(AttakSmallGun());
					break;
				case BossAttak.RANDOM_MACHINGUN_AND_ROCKET:
					StartCoroutine(AttakRandomMachinegunAndRocket());
					break;
				case BossAttak.TO_PLAYER_LASER_AND_MACHINEGUN_AND_ROCKET:
					StartCoroutine(ToPlayerLaserAndMachinegunAndRocket());
					break;
			}
			yield return new WaitForSeconds(0.3f);
		}
	}

	/// <summary>
	/// Fires 3 to 7 rockets, waiting 2.5 s, then turning to a random angle before each; block_fire
	/// holds the loop until the rotation callback clears it.
	/// </summary>
	private IEnumerator AttakRandomRocket()
	{
		m_state_boss_attak = BossAttak.IDLE;
		yield return new WaitForSeconds(1f);
		int count_rocket = UnityEngine.Random.Range(3, 8);
		bool dual_fire = true;
		if (UnityEngine.Random.Range(0, 100) < 50)
		{
			dual_fire = false;
		}
		bool block_fire = false;
		while (count_rocket > 0)
		{
			if (!block_fire)
			{
				yield return new WaitForSeconds(2.5f);
				block_fire = true;
				float angle = UnityEngine.Random.Range(0, 180);
				// Parity of the remaining count flips the angle's sign, so successive rockets
				// alternate sides.
				if (count_rocket % 2 == 0)
				{
					angle *= -1f;
				}
				count_rocket--;
				StartCoroutine(RotateToAngle(200, angle, delegate
				{
					block_fire = false;
					if (dual_fire)
					{
						m_gun_boss.ShootRocket_1();
						m_gun_boss.ShootRocket_2();
					}
					else if (count_rocket % 2 == 0)
					{
						m_gun_boss.ShootRocket_1();
					}
					else
					{
						m_gun_boss.ShootRocket_2();
					}
				}));
			}
			yield return null;
		}
		NextStateAttak();
	}

	/// <summary>
	/// Tracks the player at 30 deg/s and fires for 6 to 15 s, then stops the tracking coroutine,
	/// which never ends on its own.
	/// </summary>
	private IEnumerator AttakToPlayerMachineGun()
	{
		m_state_boss_attak = BossAttak.IDLE;
		yield return new WaitForSeconds(1f);
		Coroutine handle = StartCoroutine(RotateToPlayer(30));
		bool dual_fire = true;
		if (UnityEngine.Random.Range(0, 100) < 50)
		{
			dual_fire = false;
		}
		float ElapsedTime = 0f;
		float TotalTime = UnityEngine.Random.Range(6, 16);
		while (ElapsedTime < TotalTime)
		{
			ElapsedTime += Time.deltaTime;
			// Dual mode alternates the two guns every 0.3 s; those two waits are not in
			// Time.deltaTime, so 0.6 s is added by hand.
			if (dual_fire)
			{
				m_gun_boss.ShootMachineGun_1();
				yield return new WaitForSeconds(0.3f);
				m_gun_boss.ShootMachineGun_2();
				yield return new WaitForSeconds(0.3f);
				ElapsedTime += 0.6f;
			}
			else
			{
				m_gun_boss.ShootMachineGun_1();
				m_gun_boss.ShootMachineGun_2();
			}
			yield return null;
		}
		if (handle != null)
		{
			StopCoroutine(handle);
		}
		NextStateAttak();
	}

	/// <summary>
	/// Laser on while tracking the player at 22 deg/s for 8 to 15 s, then laser off and tracking
	/// stopped.
	/// </summary>
	private IEnumerator AttakToPlayerLaser()
	{
		m_state_boss_attak = BossAttak.IDLE;
		yield return new WaitForSeconds(1f);
		Coroutine handle = StartCoroutine(RotateToPlayer(22));
		m_gun_boss.LaserEnable(value: true);
		float TotalTime = UnityEngine.Random.Range(8, 16);
		yield return new WaitForSeconds(TotalTime);
		m_gun_boss.LaserEnable(value: false);
		if (handle != null)
		{
			StopCoroutine(handle);
		}
		NextStateAttak();
	}

	/// <summary>
	/// Turns the turret back to its local zero rotation at 20 deg/s while the small turret spins
	/// and fires for 12 to 21 s.
	/// </summary>
	private IEnumerator AttakSmallGun()
	{
		m_state_boss_attak = BossAttak.IDLE;
		yield return new WaitForSeconds(1f);
		Coroutine handle = StartCoroutine(RotateToForward(20));
		float TotalTime = UnityEngine.Random.Range(12, 22);
		m_gun_boss.SetAttackSmallGun(TotalTime);
		yield return new WaitForSeconds(TotalTime);
		if (handle != null)
		{
			StopCoroutine(handle);
		}
		NextStateAttak();
	}

	/// <summary>
	/// Repeats 4 to 7 rounds: wait 1 s, turn towards the player until aligned, fire one rocket,
	/// then both machine guns every frame for 3 s.
	/// </summary>
	private IEnumerator AttakRandomMachinegunAndRocket()
	{
		m_state_boss_attak = BossAttak.IDLE;
		yield return new WaitForSeconds(1f);
		int count_rocket = UnityEngine.Random.Range(4, 8);
		bool block_fire = false;
		bool shoot_gun = false;
		while (count_rocket > 0)
		{
			if (!block_fire)
			{
				yield return new WaitForSeconds(1f);
				block_fire = true;
				float angle = UnityEngine.Random.Range(0, 180);
				if (count_rocket % 2 == 0)
				{
					angle *= -1f;
				}
				count_rocket--;
				// The callback sets shoot_gun, which lets the block below run and then clears
				// block_fire for the next round.
				StartCoroutine(RotateToPlayer(200, delegate
				{
					shoot_gun = true;
					if (count_rocket % 2 == 0)
					{
						m_gun_boss.ShootRocket_1();
					}
					else
					{
						m_gun_boss.ShootRocket_2();
					}
				}));
			}
			if (shoot_gun)
			{
				float ElapsedTime = 0f;
				float TotalTime = 3f;
				while (ElapsedTime < TotalTime)
				{
					ElapsedTime += Time.deltaTime;
					m_gun_boss.ShootMachineGun_1();
					m_gun_boss.ShootMachineGun_2();
					yield return null;
				}
				block_fire = false;
				shoot_gun = false;
			}
			yield return null;
		}
		NextStateAttak();
	}

	/// <summary>
	/// Waits 2 s, then keeps the laser on, tracks at 25 deg/s and fires both machine guns each
	/// frame, adding a rocket every 3 s, rocket 1 first; it never calls NextStateAttak and runs
	/// until this component's coroutines stop.
	/// </summary>
	private IEnumerator ToPlayerLaserAndMachinegunAndRocket()
	{
		m_state_boss_attak = BossAttak.IDLE;
		yield return new WaitForSeconds(2f);
		int count_rocket = 0;
		m_gun_boss.LaserEnable(value: true);
		StartCoroutine(RotateToPlayer(25));
		float ElapsedTime = 0f;
		float TotalTime = 3f;
		while (true)
		{
			ElapsedTime += Time.deltaTime;
			m_gun_boss.ShootMachineGun_1();
			m_gun_boss.ShootMachineGun_2();
			if (ElapsedTime > TotalTime)
			{
				ElapsedTime = 0f;
				if (count_rocket % 2 == 0)
				{
					m_gun_boss.ShootRocket_1();
				}
				else
				{
					m_gun_boss.ShootRocket_2();
				}
				count_rocket++;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Atan2 gives the world angle of the player direction; subtracting 90 turns the turret's up
	/// axis, not its right axis, onto it. Runs until stopped through its handle.
	/// </summary>
	private IEnumerator RotateToPlayer(int speed_rot)
	{
		while (true)
		{
			Vector3 lookDirection = m_target_player.position - m_turret.position;
			float z = Mathf.Atan2(lookDirection.y, lookDirection.x) * Mathf.Rad2Deg;
			Quaternion to = Quaternion.AngleAxis(z - 90f, Vector3.forward);
			m_turret.rotation = Quaternion.RotateTowards(m_turret.rotation, to, speed_rot * Time.deltaTime);
			yield return null;
		}
	}

	/// <summary>
	/// Same tracking, but ends once the up axis is within 0.5 degrees of the player direction, then
	/// invokes the callback.
	/// </summary>
	private IEnumerator RotateToPlayer(int speed_rot, Callback callback)
	{
		while (true)
		{
			Vector3 lookDirection = m_target_player.position - m_turret.position;
			float z = Mathf.Atan2(lookDirection.y, lookDirection.x) * Mathf.Rad2Deg;
			Quaternion to = Quaternion.AngleAxis(z - 90f, Vector3.forward);
			m_turret.rotation = Quaternion.RotateTowards(m_turret.rotation, to, speed_rot * Time.deltaTime);
			float angle_check = Vector2.Angle(m_turret.up, lookDirection);
			if (Mathf.Abs(angle_check) < 0.5f)
			{
				break;
			}
			yield return null;
		}
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Aims the up axis at the world angle measured from +x, e.g. angle 90 gives rotation 0 and up
	/// along +y, finishing within 0.5 degrees.
	/// </summary>
	private IEnumerator RotateToAngle(int speed_rot, float angle, Callback callback = null)
	{
		while (true)
		{
			Quaternion to = Quaternion.AngleAxis(angle - 90f, Vector3.forward);
			m_turret.rotation = Quaternion.RotateTowards(m_turret.rotation, to, speed_rot * Time.deltaTime);
			Vector3 vec = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
			float angle_check = Vector2.Angle(m_turret.up, vec);
			if (angle_check < 0.5f)
			{
				break;
			}
			yield return null;
		}
		if (callback != null)
		{
			callback();
		}
	}

	private IEnumerator RotateToForward(int speed_rot, Callback callback = null)
	{
		while (true)
		{
			m_turret.localRotation = Quaternion.RotateTowards(m_turret.localRotation, Quaternion.Euler(0f, 0f, 0f), speed_rot * Time.deltaTime);
			float angle_check = Mathf.Abs(m_turret.eulerAngles.z);
			if (angle_check < 0.5f)
			{
				break;
			}
			yield return null;
		}
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Searches a 50-unit circle on the Player layer every 0.3 s and keeps the first hit; until
	/// then m_target_player is null.
	/// </summary>
	private IEnumerator FindPlayer()
	{
		int layerMask = 1 << LayerMask.NameToLayer("Player");
		while (true)
		{
			Collider2D player_collider = Physics2D.OverlapCircle(base.transform.position, 50f, layerMask);
			if (player_collider != null)
			{
				m_target_player = player_collider.gameObject.transform;
				break;
			}
			yield return new WaitForSeconds(0.3f);
		}
	}

	/// <summary>
	/// Target is up to 10 units away on each axis; a circle cast of the body's radius against
	/// Default, Water and ZoneBoss rejects blocked paths, leaving the state RANDOM to retry next
	/// poll.
	/// </summary>
	private void move_to_random_point()
	{
		Vector3 target_point;
		int layer_mask = 0;
		layer_mask |= 1 << LayerMask.NameToLayer("Default");
		layer_mask |= 1 << LayerMask.NameToLayer("Water");
		layer_mask |= 1 << LayerMask.NameToLayer("ZoneBoss");
		target_point = new Vector3(base.transform.position.x + UnityEngine.Random.Range(-10, 10), base.transform.position.y + UnityEngine.Random.Range(-10, 10));
		RaycastHit2D hit = Physics2D.CircleCast(base.transform.position, m_cc2d.radius, (target_point - base.transform.position).normalized, (target_point - base.transform.position).magnitude, layer_mask);
		if (hit.collider != null)
		{
			return;
		}
		m_state_boss_move = BossMove.IDLE;
		m_move_to_point.move_to_point(target_point);
	}

	private void move_to_player()
	{
		if (m_target_player == null)
		{
			RandomStateMove();
			return;
		}
		// Post-increment allows casts at counts 0 and 1; the third call re-rolls the movement
		// state.
		if (m_move_to_player_count++ >= 2)
		{
			RandomStateMove();
			return;
		}
		Vector3 position = m_target_player.position;
		int layer_mask = 0;
		layer_mask |= 1 << LayerMask.NameToLayer("Default");
		layer_mask |= 1 << LayerMask.NameToLayer("Water");
		layer_mask |= 1 << LayerMask.NameToLayer("ZoneBoss");
		RaycastHit2D hit = Physics2D.CircleCast(base.transform.position, m_cc2d.radius, (position - base.transform.position).normalized, (position - base.transform.position).magnitude, layer_mask);
		if (hit.collider != null)
		{
			return;
		}
		m_state_boss_move = BossMove.IDLE;
		m_move_to_point.move_to_point(position);
	}

	/// <summary>
	/// TankEnemyMoveToPoint reporting IDLE ends a move and starts the next roll.
	/// </summary>
	private void slot_move_to_point(TankEnemyMoveToPoint.StateMove s)
	{
		switch (s)
		{
			case TankEnemyMoveToPoint.StateMove.IDLE:
				RandomStateMove();
				break;
			default:
				break;
		}
	}

	private void OnDrawGizmosSelected()
	{
		if (m_target_player != null)
		{
			Gizmos.DrawLine(base.transform.position, m_target_player.position);
		}
	}
}
