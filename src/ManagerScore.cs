/*
 * Accumulates score from pl1_sc messages into a persistent 64-bit total shown as text, and adds
 * the same amounts to Constants.ScoreLevel. Awake loads the total, and it is written back on
 * destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ManagerScore : MonoBehaviour {
	private Text m_text_score;
	private long m_score;

	void Awake() {
		m_text_score = GetComponent<Text>();

		load();
		Constants.reset_score_level();
	}

	void OnEnable() {
		Messenger<int>.AddListener("pl1_sc", ScoreChanged);
	}
	void OnDisable() {
		Messenger<int>.RemoveListener("pl1_sc", ScoreChanged);
	}
	void OnDestroy() {
		save();
	}

	void UpdateScore() {
		// D10 zero-pads to at least ten digits, so 1234 shows as 0000001234.
		m_text_score.text = m_score.ToString("D10");
	}

	public void ScoreChanged(int s) {
		m_score += s;
		UpdateScore();
		Constants.ScoreLevel += s;
	}
	
	private void load() {
		if(SaveLoadManager.HasKey(SaveLoadManager.Type.SCORE)) {
			// The score is stored as a string because the total is a long; Int64.Parse throws if
			// the stored text is not a number.
			m_score = Int64.Parse(SaveLoadManager.GetString(SaveLoadManager.Type.SCORE));
			UpdateScore();
		}
	}
	
	private void save() {
		SaveLoadManager.SetString(SaveLoadManager.Type.SCORE, m_score.ToString());
	}
}
