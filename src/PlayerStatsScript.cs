/*
 * Holds the player's health and armor, applies damage from DamageScript, and reports every change
 * through messages named from m_name, which the HUD bars listen to. Damage is ignored from
 * ENEMY-flagged sources and for 2.5 seconds after each enable. Reaching zero health explodes and
 * deactivates the player, then broadcasts DestroyPlayer; a pl1_rest_life message restores health
 * and reactivates it.
 */
using UnityEngine;
using System.Collections;

public class PlayerStatsScript : MonoBehaviour {
	[SerializeField] string m_name = "pl1";
	[SerializeField] float m_health = 100.0f;
	[SerializeField] float m_armor = 90.0f;
	[SerializeField] float m_max_health = 100.0f;
	[SerializeField] float m_max_armor = 100.0f;
	public string SoundDead = "expl";
	private TankControllerScript m_controller_script;
	private DamageScript m_ds;
	public GameObject m_AnimExplosion;
	private bool m_is_immortal;

	void Awake() {
		m_ds = GetComponent<DamageScript>();
		// The listener is added in Awake and removed in OnDestroy, so the message still arrives
		// while the object is inactive, which RestartLife needs in order to reactivate it.
		Messenger.AddListener("pl1_rest_life", RestartLife);
	}

	void OnDestroy() {
		Messenger.RemoveListener("pl1_rest_life", RestartLife);
	}

	void RestartLife() {
		// Health is refilled before reactivation, while armor keeps its value; OnEnable then
		// grants fresh immortality.
		Health = m_max_health;
		gameObject.SetActive(true);
	}

	void OnEnable() {
		// immortal 
		m_is_immortal = true;
		// Unity stops coroutines when the object is deactivated, so each enable starts a new
		// timer.
		StartCoroutine(immortal_time());

		if(m_ds) {
			m_ds.DelegateOnDamage += SlotOnDamage;
		}
	}

	void OnDisable() {
		if(m_ds) {
			m_ds.DelegateOnDamage -= SlotOnDamage;
		}
	}

	void Start() {
		m_controller_script = GetComponent<TankControllerScript>();
		// This initial broadcast syncs listeners such as the HUD; with the default name, the keys
		// are pl1_hp, pl1_arm, pl1_maxhp and pl1_maxarm.
		Messenger<float>.Broadcast(m_name + "_hp", m_health);
		Messenger<float>.Broadcast(m_name + "_arm", m_armor);
		Messenger<float>.Broadcast(m_name + "_maxhp", m_max_health);
		Messenger<float>.Broadcast(m_name + "_maxarm", m_max_armor);
	}

	void Update() {
	}

	public void SlotOnDamage(float d, Constants.TypeObjectDamage t, Constants.TypeDamage td) {
		// from enemy
		if((t & Constants.TypeObjectDamage.ENEMY) == Constants.TypeObjectDamage.ENEMY || m_is_immortal) {
			return;
		}
		Messenger<UnityEngine.Vector3, string>.Broadcast("TxR", transform.position, d.ToString("0"));
		// Armor soaks the whole hit while above zero, with no carry-over: armor 10 and a hit of 25
		// leave armor at 0 and health unchanged, and the next hit goes to health.
		if(Armor > 0) {
			Armor -= d;
		} else {
			Health -= d;
			// destroy player
			if(Health <= 0) {
				if(m_AnimExplosion != null) {
					SimplePool.Spawn(m_AnimExplosion, transform.position, transform.rotation);
				}
				// sound
				Singleton<SoundManager>.Instance.PlaySound(SoundDead, Random.Range (0.5f, 1f));
				gameObject.SetActive(false);
				Messenger.Broadcast("DestroyPlayer");
			}
		}

	}

	public float Health {
		get {
			return m_health;
		}
		set {
			m_health = value;
			if(m_health < 0.0f)
				m_health = 0.0f;
			// The value is clamped to 0..MaxHealth before broadcasting; lowering MaxHealth later
			// does not re-clamp the stored value.
			if(m_health > MaxHealth)
				m_health = MaxHealth;
			Messenger<float>.Broadcast(m_name + "_hp", m_health);
		}
	}

	public float Armor {
		get {
			return m_armor;
		}
		set {
			m_armor = value;
			if(m_armor < 0.0f)
				m_armor = 0.0f;
			if(m_armor > MaxArmor)
				m_armor = MaxArmor;
			Messenger<float>.Broadcast(m_name + "_arm", m_armor);
		}
	}

	public float MaxHealth {
		get {
			return m_max_health;
		}
		set{
			m_max_health = value;
			Messenger<float>.Broadcast(m_name + "_maxhp", m_max_health);
		}
	}

	public float MaxArmor {
		get {
			return m_max_armor;
		}
		set{
			m_max_armor = value;
			Messenger<float>.Broadcast(m_name + "_maxarm", m_max_armor);
		}
	}

	IEnumerator immortal_time() {
		yield return new WaitForSeconds(2.5f);
		m_is_immortal = false;
	}
}
