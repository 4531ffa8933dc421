/*
 * Drives a homing rocket taken from SimplePool. On each enable it resets its lifetime, speed and
 * target, then polls for the nearest target in a box around it while thrusting forward. Once a
 * target is found, it turns toward it at a limited rate. Hitting a solid collider or running out
 * of time calls destroy_bullet, which applies the explosion, plays the sound, spawns the explosion
 * animation and returns the rocket to the pool.
 */
using UnityEngine;
using System.Collections;

public class RocketScript : AbstractDamage {
	public GameObject AnimExplosion;
	public float m_max_speed = 10.0f;
	public float TimeLeft = 3.0f;
	public bool IsExplosion = true;
	public float ExplosionForce = 400.0f;
	public float ExplosionRadius = 1.0f;
	public string SoundShoot = "shot_1";
	/// <summary>
	/// Seconds between target searches while no target has been found.
	/// </summary>
	private float m_time_find_target = 0.1f;
	private Rigidbody2D m_rb2d;
	private float m_left_cooldown;
	private enum State {
		FIND_TARGET,
		ATTACK_TARGET
	}
	private State m_state;
	private Transform m_target_transform;
	public float m_curr_speed = 0;
	public float m_rotate_rocket = 0.2f;
	public bool m_is_damage_explosion;
	public Constants.TypeObjectDamage m_damage_object = Constants.TypeObjectDamage.PLAYER;

	public Constants.TypeObjectDamage TypeObject {
		get {
			return m_damage_object;
		}
		set {
			m_damage_object = value;
		}
	}

	/// <summary>
	/// Pooled objects are reused, so all per-flight state is reset here rather than in Start.
	/// </summary>
	void OnEnable() {
		m_left_cooldown = TimeLeft;
		m_state = State.FIND_TARGET;
		m_target_transform = null;
		m_curr_speed = 0.0f;
		StartCoroutine(FindTarget());
	}

	void OnDisable() {
		// Stops the search coroutine so a pooled rocket does not keep scanning while inactive.
		StopAllCoroutines();
	}

	void Start() {
		m_rb2d = GetComponent<Rigidbody2D>();
	}
	void Update() {
		m_left_cooldown -= Time.deltaTime;
		// Speed eases toward the maximum: with max 10 and a 0.02 s frame, the factor is about
		// 0.067, so from 0 the speed reaches about 0.67 in the first frame.
		m_curr_speed = Mathf.Lerp(m_curr_speed, m_max_speed, Time.deltaTime*m_max_speed/3);

		if(m_state == State.ATTACK_TARGET && m_target_transform != null) {
			Vector3 dir_enemy = (m_target_transform.position - transform.position).normalized;
			// The turn is capped at m_rotate_rocket*deltaTime degrees per frame, which is
			// m_rotate_rocket degrees per second; FromToRotation from up aligns the nose with the
			// direction to the target.
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.FromToRotation(Vector2.up, dir_enemy), m_rotate_rocket*Time.deltaTime);
		}
	}

	void FixedUpdate() {
		// This applies force rather than setting velocity, so actual speed also depends on the
		// Rigidbody2D's mass and drag.
		m_rb2d.AddForce(transform.up*m_curr_speed);
		if(m_left_cooldown <= 0) {
			destroy_bullet();
		}
	}

	void OnTriggerEnter2D(Collider2D otherCollider) {
		if(otherCollider.isTrigger)
			return;
		DamageScript damage_script = otherCollider.gameObject.GetComponent<DamageScript>();
		if(damage_script) {
			// Direct-hit damage is random between m_min_damage and Damage and is typed PHYSICAL.
			damage_script.Damage(Random.Range(m_min_damage, Damage), m_damage_object, Constants.TypeDamage.PHYSICAL);
		}
		// Runs for any non-trigger collider, damageable or not.
		destroy_bullet();
	}

	void destroy_bullet() {
		if(IsExplosion) {
			Vector3 pos = transform.position;
			if(m_is_damage_explosion) {
				CommonFunctions.ExplosionDamageAndForceALL(ExplosionForce, pos, ExplosionRadius, Damage, m_damage_object);
			} else {
				CommonFunctions.ExplosionForceALL(ExplosionForce, pos, ExplosionRadius);
			}
		}
		Singleton<SoundManager>.Instance.PlaySound(SoundShoot, Random.Range (0.5f, 1f));
		SimplePool.Spawn(AnimExplosion, transform.position, transform.rotation);
		SimplePool.Despawn(gameObject);
	}
	
	IEnumerator FindTarget() {
		int layerMask = 0;
		// Searches the Player layer for PLAYER-type rockets and the Enemy layer otherwise.
		if(TypeObject == Constants.TypeObjectDamage.PLAYER) {
			layerMask |= 1 << LayerMask.NameToLayer("Player");
		} else {
			layerMask |= 1 << LayerMask.NameToLayer("Enemy");
		}
		while(true) {
			// The search box is 10 units wide and 20 tall, centered on the rocket and aligned to
			// the world axes regardless of the rocket's heading.
			Vector2 point_a = new Vector2(transform.position.x - 5, transform.position.y + 10);
			Vector2 point_b = new Vector2(transform.position.x + 5, transform.position.y - 10);
			Debug.DrawLine(point_a, point_b, Color.yellow);
			
			Collider2D[] colls = Physics2D.OverlapAreaAll(point_a, point_b, layerMask);
			float dist_object = 100.0f;
			GameObject target = null;
			
			foreach(Collider2D coll in colls) {
				if(coll.isTrigger || coll.transform.gameObject == gameObject) {
					continue;
				}
				
				float curr_dist = Vector3.Distance(coll.transform.position, transform.position);
				if(dist_object > curr_dist) {
					dist_object = curr_dist;
					target = coll.transform.gameObject;
				}
			}
			
			if(target != null) {
				m_target_transform = target.transform;
				m_state = State.ATTACK_TARGET;
				// The lock lasts for the rest of this flight; if the target is destroyed, Update's
				// null check stops the steering and the rocket flies straight.
				yield break;
			}
			yield return new WaitForSeconds(m_time_find_target);
		}
	}
}
