/*
 * Level HUD controller: Awake records the active scene name in Constants, and "DestroyPlayer" and
 * "NextLevel" messages play the continue and next-level animations. Its buttons leave the level
 * through scene loads that reset Time.timeScale to 1, and a life can be bought for money at a
 * price that rises after each purchase.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GlobalSettingsFunction : MonoBehaviour
{
	private Animator m_animator;
	public ManagerMoney m_manager_money;
	public Button m_button_buy_life_for_money;
	private Text m_text_money;
	public int m_money_for_life_player = 1000;
	private int m_money_progress;

	void Awake()
	{
		m_text_money = m_button_buy_life_for_money.GetComponentInChildren<Text>();
		m_animator = GetComponent<Animator>();

		Constants.set_last_scene(SceneManager.GetActiveScene().name);

		// The price step is half the starting price: with 1000, lives cost 1000, 1500, 2000 and so
		// on.
		m_money_progress = (m_money_for_life_player / 2);
	}

	void OnEnable()
	{
		Messenger.AddListener("DestroyPlayer", destroy_player);
		Messenger.AddListener("NextLevel", next_level_animation);
	}

	void OnDisable()
	{
		Messenger.RemoveListener("DestroyPlayer", destroy_player);
		Messenger.RemoveListener("NextLevel", next_level_animation);
	}

	public void go_to_main_menu()
	{
		SceneManager.LoadScene("game_over");
		// Time.timeScale is global and survives scene loads, so it is restored here in case the
		// level was paused.
		Time.timeScale = 1f;
	}

	public void reload_level()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		Time.timeScale = 1f;
	}

	public void go_to_next_level()
	{
		int next_loaded_scene = 1;
		int curr_loaded_scene = Constants.get_number_last_loaded_scene();

		if (SaveLoadManager.HasKey(SaveLoadManager.Type.PROGRESSLEVEL))
		{
			next_loaded_scene = SaveLoadManager.GetInt(SaveLoadManager.Type.PROGRESSLEVEL);
		}

		// Progress advances only when the current level equals the furthest saved one, so
		// replaying an earlier level leaves it unchanged; with no saved key the furthest level
		// counts as 1.
		if (curr_loaded_scene == next_loaded_scene)
		{
			SaveLoadManager.SetInt(SaveLoadManager.Type.PROGRESSLEVEL, curr_loaded_scene + 1);
		}

		SceneManager.LoadScene("next_level");
		Time.timeScale = 1f;
	}

	void destroy_player()
	{
		m_animator.Play("ShowContinue");
	}

	void next_level_animation()
	{
		m_animator.Play("NextLevel");
	}

	void tune_game_over_panel()
	{
		if (m_manager_money.Money < m_money_for_life_player)
		{
			m_button_buy_life_for_money.interactable = false;
		}
		else
		{
			m_button_buy_life_for_money.interactable = true;
		}

		m_text_money.text = m_money_for_life_player.ToString();
	}

	public void buy_life_for_money()
	{
		if (m_manager_money.Money >= m_money_for_life_player)
		{
			Messenger<int>.Broadcast("pl1_mon", (-m_money_for_life_player));
			// The saved money is read from the money manager after the "pl1_mon" broadcast.
			SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, m_manager_money.Money);
			Messenger.Broadcast("pl1_rest_life");

			m_money_for_life_player += m_money_progress;
		}
	}
}
