/*
 * Main menu scene controller. Awake finds the child panels by path and wires the exit and purchase
 * buttons; OnEnable and OnDisable attach and detach the panel events that switch between panels.
 * Start fades the screen in, shows the main panel, handles the consent prompt and starts menu
 * music. Update maps the Escape key onto the open panel, and LoadLevel fades out and hands the
 * chosen level to NextLoadScene before loading the tank shop scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class menu : MonoBehaviour
{
	private FadeImage m_fade_image;
	private Button m_button_exit;
	private PanelMainMenu m_panel_main_menu;
	private PanelSettings m_panel_settings;
	private PanelSelectLevel m_panel_select_level;
	private PanelCode m_panel_code;
	private PanelExit m_panel_exit;
	private PanelGDPR m_panel_gdpr;
	private PanelGoVelmetorGames m_panel_go_velmetor;
	private PanelIAP m_panel_iap;

	private Button m_button_iap;

	/// <summary>
	/// Escape cooldown in seconds, counted down each frame; actions set it to m_time_escape (1.2 s)
	/// so one press cannot trigger two steps.
	/// </summary>
	private float m_stop_escape;
	private float m_time_escape = 1.2f;

	void Awake()
	{
		m_fade_image = transform.Find("Canvas/ImageFade").GetComponent<FadeImage>();
		m_button_exit = transform.Find("Canvas/ButtonExit").GetComponent<Button>();
		m_panel_main_menu = transform.Find("Canvas/PanelMainMenu").GetComponent<PanelMainMenu>();
		m_panel_settings = transform.Find("Canvas/PanelSettings").GetComponent<PanelSettings>();
		m_panel_select_level = transform.Find("Canvas/PanelSelectLevel").GetComponent<PanelSelectLevel>();
		m_panel_code = transform.Find("Canvas/PanelCode").GetComponent<PanelCode>();
		m_panel_exit = transform.Find("Canvas/PanelExit").GetComponent<PanelExit>();
		m_panel_gdpr = transform.Find("Canvas/PanelGDPR").GetComponent<PanelGDPR>();

		m_button_exit.onClick.AddListener(() => {
			
			// Setting the cooldown stops an Escape right after this click from going straight to
			// quitting.
			m_stop_escape = m_time_escape;
			m_panel_exit.ShowPanel();
		});

		m_panel_go_velmetor = transform.Find("Canvas/PanelGoKATbIKSTUDIOS").GetComponent<PanelGoVelmetorGames>();
		m_panel_iap = transform.Find("Canvas/PanelIAP").GetComponent<PanelIAP>();


		m_button_iap = transform.Find("Canvas/ButtonIAP").GetComponent<Button>();
		m_button_iap.onClick.AddListener(() => {
			m_panel_iap.ShowPanel();
		});

		// Reads the ad manager singleton for its side effect only; the value is discarded.
		_ = Singleton<Appodeal_manager>.Instance;
	}

	void OnEnable()
	{
		m_panel_main_menu.OnClickSettings += ShowSettings;
		m_panel_main_menu.OnClickSelectLevel += ShowSelectLevel;

		m_panel_settings.OnClickBack += ShowMenu;
		m_panel_settings.OnClickCode += ShowPanelCode;

		m_panel_select_level.OnClickBack += ShowMenu;
		m_panel_select_level.OnLoadLevel += LoadLevel;

		m_panel_exit.OnClickExit += ExitGame;

		m_panel_settings.OnPressButtonGDPR += show_panel_gdpr;
		
		m_panel_main_menu.OnClickShowVelmetorPanel += show_panel_go_to_velmetor;
	}
	
	void OnDisable()
	{
		m_panel_main_menu.OnClickSettings -= ShowSettings;
		m_panel_main_menu.OnClickSelectLevel -= ShowSelectLevel;

		m_panel_settings.OnClickBack -= ShowMenu;
		m_panel_settings.OnClickCode -= ShowPanelCode;

		m_panel_select_level.OnClickBack -= ShowMenu;
		m_panel_select_level.OnLoadLevel -= LoadLevel;

		m_panel_exit.OnClickExit -= ExitGame;
		m_panel_settings.OnPressButtonGDPR -= show_panel_gdpr;
		
		m_panel_main_menu.OnClickShowVelmetorPanel -= show_panel_go_to_velmetor;
	}

	void Start()
	{
		m_fade_image.Black();

		m_fade_image.SetFade(false);

		m_panel_main_menu.ShowPanel();

		// For these system languages both consent keys are saved as 1 and the consent panel is not
		// shown.
		if (Application.systemLanguage == SystemLanguage.Russian ||
				Application.systemLanguage == SystemLanguage.Japanese ||
				Application.systemLanguage == SystemLanguage.Korean ||
				Application.systemLanguage == SystemLanguage.Chinese ||
				Application.systemLanguage == SystemLanguage.Indonesian ||
				Application.systemLanguage == SystemLanguage.Ukrainian ||
				Application.systemLanguage == SystemLanguage.Vietnamese ||
				Application.systemLanguage == SystemLanguage.Afrikaans ||
				Application.systemLanguage == SystemLanguage.Arabic ||
				Application.systemLanguage == SystemLanguage.Belarusian ||
				Application.systemLanguage == SystemLanguage.ChineseSimplified ||
				Application.systemLanguage == SystemLanguage.ChineseTraditional)
		{
			PlayerPrefs.SetInt("result_gdpr", 1);
			PlayerPrefs.SetInt("result_gdpr_sdk", 1);
		}
		else
		{
			int consentInt = PlayerPrefs.GetInt("result_gdpr", 0);

			Debug.Log("consentInt = " + consentInt);

			// Any nonzero stored value counts as consent; a missing key reads as 0 and shows the
			// panel.
			bool isConsent = (consentInt == 0) ? false : true;

			if (isConsent == false)
			{
				m_panel_gdpr.ShowPanel();
			}
		}

		Singleton<SoundManager>.Instance.PlayMusic("menu", true);
	}

	void Update()
	{
		// The cooldown keeps falling below zero while idle, which leaves Escape enabled.
		m_stop_escape -= Time.deltaTime;
		if (m_stop_escape > 0)
			return;

		// Panels are checked in a fixed priority: exit, code, settings, level select, then main.
		// Example: Escape on the main panel opens the exit panel, and a second press at least 1.2
		// s later quits because the exit panel is checked first.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (m_panel_exit.isActivePanel())
			{
				m_stop_escape = m_time_escape;
				ExitGame();
				return;
			}

			if (m_panel_code.isActivePanel())
			{
				m_stop_escape = m_time_escape;
				m_panel_code.HidePanel();
				return;
			}

			if (m_panel_settings.isActivePanel())
			{
				m_stop_escape = m_time_escape;
				m_panel_settings.HidePanel();
				// Leaving settings also shows the main panel again.
				ShowMenu();
				return;
			}

			if (m_panel_select_level.isActivePanel())
			{
				m_stop_escape = m_time_escape;
				m_panel_select_level.HidePanel();
				return;
			}

			if (m_panel_main_menu.isActivePanel())
			{
				m_stop_escape = m_time_escape;
				m_panel_exit.ShowPanel();
				return;
			}
		}
	}

	void show_panel_go_to_velmetor()
	{
		m_panel_go_velmetor.ShowPanel();
	}

	void show_panel_gdpr()
	{
		m_panel_gdpr.ShowPanel();
	}


	void ShowSettings()
	{
		m_panel_settings.ShowPanel();
	}

	void ShowSelectLevel()
	{
		m_panel_select_level.ShowPanel();
	}

	void ShowMenu()
	{
		m_panel_main_menu.ShowPanel();
	}

	void ShowPanelCode()
	{
		m_panel_code.ShowPanel();
	}

	void LoadLevel(string level)
	{
		// A 30 s cooldown blocks Escape while the fade and scene load run.
		m_stop_escape = 30f;

		m_fade_image.SetFade(true, () =>
		{
			// Both values are set inside the fade callback, so they are stored just before the
			// tank shop scene loads.
			Singleton<NextLoadScene>.Instance.NextScene = level;
			Singleton<NextLoadScene>.Instance.PrevScene = "menu";
			SceneManager.LoadScene("tank_shop");
		});
	}

	void ExitGame()
	{
		Application.Quit();
	}
}
