/*
 * Works as an instant-hit laser: each time a pooled instance is enabled, it raycasts along its up
 * axis and damages the nearest solid hit. It then draws a line to that hit, spawns an explosion
 * and plays the hide animation. TypeObject decides which layer the ray ignores and whether damage
 * gets the EffectSystem multipliers. destroy_object returns the instance to the pool.
 */
using UnityEngine;

public class LaserScript : AbstractDamage {
	public float m_max_distance_laser = 10.0f;
	public Constants.TypeDamage type_damage = Constants.TypeDamage.PLASMA;
	public Constants.TypeObjectDamage m_damage_object = Constants.TypeObjectDamage.PLAYER;
	public GameObject AnimExplosion;
	private LineRenderer m_line_render;
	private Animator m_animator;

	public Constants.TypeObjectDamage TypeObject {
		get {
			return m_damage_object;
		}
		set {
			m_damage_object = value;
		}
	}
	/// <summary>
	/// Awake runs before OnEnable, so the line renderer and animator are cached before the first
	/// find_target.
	/// </summary>
	void Awake() {
		m_line_render = GetComponent<LineRenderer>();
		m_line_render.sortingOrder = 21;
		m_animator = GetComponent<Animator>();
	}

	void Start() {
	}

	/// <summary>
	/// This runs on every spawn from SimplePool, so each reuse fires once from its new position.
	/// </summary>
	void OnEnable() {
		find_target();
	}

	void find_target() {
		// ignore layer
		int layMask = 1 << LayerMask.NameToLayer("Water");
		if(TypeObject == Constants.TypeObjectDamage.PLAYER) {
			layMask |= 1 << LayerMask.NameToLayer("Enemy");
		} else {
			layMask |= 1 << LayerMask.NameToLayer("Player");
		}

		// Inverting turns the collected layers into the ones the ray skips: Water always, plus
		// Enemy for PLAYER type or Player otherwise.
		layMask = ~layMask;

		RaycastHit2D[] raycast_hits = Physics2D.RaycastAll(transform.position, transform.up, m_max_distance_laser, layMask);
		Debug.DrawLine(transform.position, transform.position + transform.up*m_max_distance_laser, Color.green);
		// This start value caps which hits can win; the ray is limited to m_max_distance_laser,
		// which is 10 by default, so valid hits at that default are nearer.
		float dist_less = 100.0f;
		GameObject obj_destroy = null;
		Vector2 pos_dist = new Vector2(0.0f, 0.0f);
		foreach(RaycastHit2D raycast_hit in raycast_hits) {
			// Trigger colliders and the laser's own object never count as hits.
			if(raycast_hit.collider.isTrigger || raycast_hit.transform.gameObject == gameObject)
				continue;
			
			if(dist_less > raycast_hit.distance) {
				dist_less = raycast_hit.distance;
				obj_destroy = raycast_hit.transform.gameObject;
				pos_dist = raycast_hit.point;
			}
		}

		if(obj_destroy != null) {
			DamageScript ds = obj_destroy.transform.gameObject.GetComponent<DamageScript>();
			if(ds) {
				float min_damg = m_min_damage;
				float max_damg = m_damage;
				// Only ENEMY-type lasers scale both bounds by the two EffectSystem factors; for
				// example, factors 1.5 and 2 turn a 10–20 range into 30–60.
				if(m_damage_object == Constants.TypeObjectDamage.ENEMY) {
					min_damg *= EffectSystem.ADD_DAMAGE;
					max_damg *= EffectSystem.ADD_DAMAGE;
					min_damg *= EffectSystem.ADD_DAMAGE_2;
					max_damg *= EffectSystem.ADD_DAMAGE_2;
				}
				ds.Damage(Random.Range(min_damg, max_damg), m_damage_object, type_damage);
			}
			// render laser
			m_line_render.SetPosition(0, transform.position);
			m_line_render.SetPosition(1, pos_dist);
			// exploion
			explosion(obj_destroy.transform.position, transform.rotation);
			// hide laser
			m_animator.Play("LaserHide");
		} else {
			// On a miss, the beam is drawn to full length and the explosion is placed at its end.
			m_line_render.SetPosition(0, transform.position);
			m_line_render.SetPosition(1, transform.position + transform.up*m_max_distance_laser);
			explosion(transform.position + transform.up*m_max_distance_laser, transform.rotation);
			// hide laser
			m_animator.Play("LaserHide");
		}
	}

	void explosion(Vector3 pos, Quaternion rot) {
		SimplePool.Spawn(AnimExplosion, pos, rot);
	}

	void destroy_object() {
		SimplePool.Despawn(gameObject);
	}
}
