/*
 * Game over screen: Start plays "Fail_1" without looping, and update_score_and_gold reveals level
 * score, total score, level gold and total money in turn, half a second apart.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{

	public Text m_text_score;
	public Text m_text_total_score;
	public Text m_text_gold;
	public Text m_text_total_gold;

	void Start()
	{
		Singleton<SoundManager>.Instance.PlayMusic("Fail_1", false);
	}

	public void update_score_and_gold()
	{
		StartCoroutine(ShowTotalAndGold());
	}

	IEnumerator ShowTotalAndGold()
	{
		m_text_score.text = Constants.ScoreLevel.ToString();

		yield return new WaitForSeconds(0.5f);

		m_text_total_score.text = SaveLoadManager.GetString(SaveLoadManager.Type.SCORE);

		yield return new WaitForSeconds(0.5f);

		m_text_gold.text = Constants.GoldLevel.ToString();

		yield return new WaitForSeconds(0.5f);

		m_text_total_gold.text = SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY).ToString();
	}


	void go_to_main_menu()
	{
		SceneManager.LoadScene("menu");
	}

	void replay()
	{
		// Loads the scene name Constants last recorded rather than the active scene.
		SceneManager.LoadScene(Constants.get_last_loaded_scene());
	}
}
