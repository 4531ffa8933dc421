/*
 * Drives the player's health and armor bar images from pl1 messages. Each current or maximum value
 * received is stored, and the matching bar's fill is recomputed as current divided by maximum.
 * Listeners exist only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerHpBar : MonoBehaviour {
	private Image m_hp_bar;
	private Image m_arm_bar;
	/// <summary>
	/// These defaults show a full health bar and an empty armor bar until the first messages
	/// arrive.
	/// </summary>
	private float m_curr_health = 100.0f;
	private float m_max_health = 100.0f;
	private float m_curr_armor = 0.0f;
	private float m_max_armor = 100.0f;

	void OnEnable() {
		Messenger<float>.AddListener("pl1_hp", HpChanged);
		Messenger<float>.AddListener("pl1_arm", ArmChanged);
		Messenger<float>.AddListener("pl1_maxhp", MaxHpChanged);
		Messenger<float>.AddListener("pl1_maxarm", MaxArmChanged);
	}
	
	void OnDisable() {
		Messenger<float>.RemoveListener("pl1_hp", HpChanged);
		Messenger<float>.RemoveListener("pl1_arm", ArmChanged);
		Messenger<float>.RemoveListener("pl1_maxhp", MaxHpChanged);
		Messenger<float>.RemoveListener("pl1_maxarm", MaxArmChanged);
	}

	void Awake() {
		// Requires child objects named ImageHpBar and ImageArmBar that carry Image components.
		m_hp_bar = transform.Find("ImageHpBar").GetComponent<Image>();
		m_arm_bar = transform.Find("ImageArmBar").GetComponent<Image>();
	}

	void Start() {

	}

	void Update() {

	}

	void UpdateHp() {
		// For example, health 50 of max 200 gives a fill of 0.25; a later max change re-runs this
		// with the stored current value.
		m_hp_bar.fillAmount = m_curr_health/m_max_health;
	}

	void UpdateArm() {
		m_arm_bar.fillAmount = m_curr_armor/m_max_armor;
	}

	public void HpChanged(float v) {
		m_curr_health = v;
		UpdateHp();
	}

	public void ArmChanged(float v) {
		m_curr_armor = v;
		UpdateArm();
	}

	public void MaxHpChanged(float v) {
		m_max_health = v;
		UpdateHp();
	}

	public void MaxArmChanged(float v) {
		m_max_armor = v;
		UpdateArm();
	}
}
