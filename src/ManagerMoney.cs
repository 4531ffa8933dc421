/*
 * Keeps the player's persistent money total and a per-level gold count; pl1_mon messages raise
 * both, and the total is shown as text. Awake loads the total from SaveLoadManager, and it is
 * saved on destroy. The level count starts at zero and is mirrored into Constants.GoldLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ManagerMoney : MonoBehaviour {
	private Text m_text_money;
	private int m_money;
	private int m_money_for_level;

	void Awake() {
		m_text_money = GetComponentInChildren<Text>();

		load();
		Constants.reset_gold_level();
	}

	void OnEnable() {
		Messenger<int>.AddListener("pl1_mon", MoneyChanged);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener("pl1_mon", MoneyChanged);
	}
	void OnDestroy() {
		save();
	}

	void UpdateMoney() {
		m_text_money.text = m_money.ToString();
	}

	public int Money {
		get{ return m_money;}
	}

	public void MoneyChanged(int m) {
		// Each delta goes to both counters: a saved 500 plus a pickup of 20 shows 520, while
		// GoldLevel becomes 20.
		m_money += m;
		m_money_for_level += m;
		UpdateMoney();
		Constants.GoldLevel = m_money_for_level;
	}

	private void load() {
		if(SaveLoadManager.HasKey(SaveLoadManager.Type.MONEY)) {
			m_money = SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY);
			// With no saved key, the text keeps its authored value until the first change.
			UpdateMoney ();
		}
	}

	private void save() {
		SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, m_money);
		SaveLoadManager.save_all();
	}
}
