/*
 * Drives two briefing displays. Show slides a line of text up from below, holds it, runs the
 * caller's callback and slides it off the top; ShowPanel pauses the game with Time.timeScale 0,
 * fades in an overlay and slides in a mission panel, and its Start button reverses this, restores
 * time and runs the panel callback. The panel's two reward buttons play a rewarded video and keep
 * a pending action that RewardedVideoFinished runs when a matching "RVF" message arrives. Every
 * movement and fade steps by unscaled time, so it keeps running while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextBrifingManager : MonoBehaviour
{
	public delegate void Callback();

	private Callback m_callback;
	private Callback m_callback_rewarded;
	private Callback m_callback_panel;
	private Coroutine m_text_coroutine;

	private Text m_text_brifing;
	private Image m_img_fade;
	private Transform m_panel;
	private Text m_panel_text_mission;
	private Text m_panel_text_brifing;
	private Button m_button_money;
	private Button m_button_damage;
	private Button m_button_start;

	/// <summary>
	/// Off-screen positions: text and panel enter from 2000 units below and leave to 2000 above the
	/// centre.
	/// </summary>
	private Vector3 m_hide_position = new Vector3(0f, 2000f, 0f);
	private Vector3 m_start_position = new Vector3(0f, -2000f, 0f);

	/// <summary>
	/// Seconds for the text slide; the panel slide and the fades use a fixed 0.5 s.
	/// </summary>
	private float m_time_move = 1f;
	/// <summary>
	/// Seconds the text stays centred before sliding out, counted in scaled time by WaitForSeconds.
	/// </summary>
	private float m_time_stop = 3f;

	void Awake()
	{
		m_text_brifing = this.transform.Find("TextBrifing").GetComponent<Text>();
		m_text_brifing.gameObject.SetActive(false);

		m_img_fade = this.transform.Find("Fade").GetComponent<Image>();
		m_img_fade.gameObject.SetActive(false);

		m_panel = this.transform.Find("Panel");
		m_panel.gameObject.SetActive(false);

		m_panel_text_mission = this.transform.Find("Panel/TextHeader").GetComponent<Text>();
		m_panel_text_brifing = this.transform.Find("Panel/TextBriefing").GetComponent<Text>();

		m_button_money = this.transform.Find("Panel/ButtonDoubleMoney").GetComponent<Button>();
		m_button_damage = this.transform.Find("Panel/ButtonDAMAGE").GetComponent<Button>();

		m_button_start = this.transform.Find("Panel/ButtonStart").GetComponent<Button>();

		m_button_start.onClick.AddListener(() =>
		{
			HidePanel();
		});

		m_button_damage.onClick.AddListener(() =>
		{
			// Clearing first means no earlier pending reward survives a new click; if no video is
			// loaded nothing is queued.
			m_callback_rewarded = null;

			if (Singleton<Appodeal_manager>.Instance.CheckIsLoadedRewardedVideo() == true)
			{
				Singleton<Appodeal_manager>.Instance.showRewardedVideo("Damage_1_5");
				// The reward is granted later, in RewardedVideoFinished, not when the video
				// starts.
				m_callback_rewarded = delegate
				{
					m_button_damage.interactable = false;

					Messenger.Broadcast("Damage_1_5");
				};
			}
		});

		m_button_money.onClick.AddListener(() =>
		{
			m_callback_rewarded = null;

			if (Singleton<Appodeal_manager>.Instance.CheckIsLoadedRewardedVideo() == true)
			{
				Singleton<Appodeal_manager>.Instance.showRewardedVideo("Dollar2x");
				m_callback_rewarded = delegate
				{
					m_button_money.interactable = false;

					Messenger.Broadcast("Dollar2x");
				};
			}
		});

		switch (Application.systemLanguage)
		{
			case SystemLanguage.Russian:
				m_button_damage.GetComponentInChildren<Text>().text = "Урон х1.5";
				m_button_money.GetComponentInChildren<Text>().text = "Двойные монеты";
				break;

			default:
				break;
		}
	}

	public bool isActivePanel()
	{
		return m_panel.gameObject.activeSelf;
	}


	void CheckRewardButton()
	{
		if (Singleton<Appodeal_manager>.Instance.CheckIsLoadedRewardedVideo() == true)
		{
			m_button_money.interactable = true;
			m_button_damage.interactable = true;
		}
		else
		{
			m_button_money.interactable = false;
			m_button_damage.interactable = false;
		}
	}

	void OnEnable()
	{
		Messenger<int, string, string>.AddListener("RVF", RewardedVideoFinished);
	}

	void OnDisable()
	{
		Messenger<int, string, string>.RemoveListener("RVF", RewardedVideoFinished);
	}

	void RewardedVideoFinished(int amount, string name, string type)
	{

		// Only the two reward types handled here, and only while the panel is shown; the action is
		// cleared after one use, so a repeated message grants nothing.
		if ((type != "Dollar2x") && (type != "Damage_1_5")) return;

		if (isActivePanel() == false) return;

		if (m_callback_rewarded != null)
			m_callback_rewarded.Invoke();

		m_callback_rewarded = null;
	}

	public void ShowPanel(string text, int mission, Callback callback = null)
	{
		m_panel_text_brifing.text = ">> " + text + " <<";
		m_panel_text_mission.text = "MISSION " + mission;
		m_callback_panel = callback;

		// Gameplay stays paused until HidePanel's slide-out ends.
		Time.timeScale = 0f;

		StartCoroutine(ShowFade());

		m_panel.gameObject.SetActive(true);

		// Reward buttons are enabled only if a rewarded video is loaded right now.
		CheckRewardButton();

		StartCoroutine(MovePanel(m_start_position, new Vector3(0f, 0f, 0f), m_panel));
	}

	public void HidePanel()
	{
		StartCoroutine(HideFade());

		StartCoroutine(MovePanel(new Vector3(0f, 0f, 0f), m_hide_position, m_panel, () =>
		{
			m_panel.gameObject.SetActive(false);

			// Time resumes before the callback, so the callback runs with normal time.
			Time.timeScale = 1f;

			if (m_callback_panel != null)
				m_callback_panel.Invoke();
		}));
	}

	public void Show(string text, Callback callback = null)
	{
		m_callback = callback;

		// m_text_coroutine always holds the current stage (slide in, hold, slide out), so a new
		// Show stops whichever is running and restarts from below.
		if (m_text_coroutine != null)
			StopCoroutine(m_text_coroutine);

		m_text_brifing.gameObject.SetActive(true);
		m_text_brifing.transform.localPosition = m_start_position;
		m_text_brifing.text = text;

		CheckRewardButton();

		m_text_coroutine = StartCoroutine(MoveText(m_start_position, new Vector3(0f, 0f, 0f), m_text_brifing.transform, () =>
		{
			m_text_coroutine = StartCoroutine(Hide());
		}));
	}

	IEnumerator Hide()
	{
		yield return new WaitForSeconds(m_time_stop);

		if (m_callback != null)
			m_callback.Invoke();

		m_text_coroutine = StartCoroutine(MoveText(new Vector3(0f, 0f, 0f), m_hide_position, m_text_brifing.transform, () =>
		{
			m_text_brifing.gameObject.SetActive(false);
		}));
	}

	IEnumerator MoveText(Vector3 pos_start, Vector3 pos_move, Transform tr, Callback callback = null)
	{
		float ElapsedTime = 0f;
		float TotalTime = m_time_move;

		while (ElapsedTime < TotalTime)
		{
			ElapsedTime += Time.unscaledDeltaTime;
			// Vector3.Lerp clamps t to 1, so the last frame lands exactly on the target even when
			// ElapsedTime overshoots. Example: a 1 s move at 60 fps is near t 0.5 after 30 frames.
			tr.transform.localPosition = Vector3.Lerp(pos_start, pos_move, (ElapsedTime / TotalTime));
			yield return null;
		}

		if (callback != null)
			callback.Invoke();
	}

	IEnumerator ShowFade()
	{
		m_img_fade.gameObject.SetActive(true);
		m_img_fade.enabled = true;

		Color c_origin = m_img_fade.color;
		c_origin.a = 0f;

		Color c_end = m_img_fade.color;
		// Alpha goes from 0 to 0.9 over 0.5 s, keeping the image's RGB.
		c_end.a = 0.9f;

		float ElapsedTime = 0f;
		float TotalTime = 0.5f;

		while (ElapsedTime < TotalTime)
		{
			ElapsedTime += Time.unscaledDeltaTime;
			m_img_fade.color = Color.Lerp(c_origin, c_end, (ElapsedTime / TotalTime));
			yield return null;
		}
	}

	IEnumerator HideFade()
	{
		m_img_fade.enabled = true;

		Color c_origin = m_img_fade.color;
		c_origin.a = 0.9f;

		Color c_end = m_img_fade.color;
		c_end.a = 0f;

		float ElapsedTime = 0f;
		float TotalTime = 0.5f;

		while (ElapsedTime < TotalTime)
		{
			ElapsedTime += Time.unscaledDeltaTime;
			m_img_fade.color = Color.Lerp(c_origin, c_end, (ElapsedTime / TotalTime));
			yield return null;
		}

		// After fading out, the overlay is disabled and hidden again.
		m_img_fade.enabled = false;
		m_img_fade.gameObject.SetActive(false);
	}

	IEnumerator MovePanel(Vector3 pos_start, Vector3 pos_move, Transform panel, Callback callback = null)
	{
		float ElapsedTime = 0f;
		float TotalTime = 0.5f;

		while (ElapsedTime < TotalTime)
		{
			ElapsedTime += Time.unscaledDeltaTime;
			panel.localPosition = Vector3.Lerp(pos_start, pos_move, (ElapsedTime / TotalTime));
			yield return null;
		}

		if (callback != null)
			callback.Invoke();
	}
}
