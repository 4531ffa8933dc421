/*
 * Runs a cooldown reward chest button whose last opening time is kept in PlayerPrefs as a tick
 * count. Start locks the button if the cooldown has not passed, and Update unlocks it once it has,
 * or else writes an H:MM:SS countdown. A click rolls a tiered money reward, broadcasts it as
 * "ShowMoney", adds it to the saved money, stamps the time and locks the button again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChestManager : MonoBehaviour
{
	private Button m_button_chest;
	private Text m_text_time;

	/// <summary>
	/// Cooldown length in milliseconds; the default 30000 is 30 seconds.
	/// </summary>
	public float msToWait = 30000;
	private ulong lastChestOpen;

	private Image m_image;

	void Awake()
	{
		m_button_chest = GetComponent<Button>();
		m_text_time = transform.Find("TextTime").GetComponent<Text>();
		
		m_button_chest.onClick.AddListener(AchievementClick);

		m_image = GetComponent<Image>();

		UnityEngine.Random.InitState(System.DateTime.Now.Millisecond);
	}

	void Start()
	{
		// A missing key parses as 0, so the elapsed time is the whole tick count and the chest
		// starts ready.
		lastChestOpen = ulong.Parse(PlayerPrefs.GetString("LastChestOpen", "0"));
		
		if(IsAchievementReady() == false)
		{
			m_button_chest.interactable = false;
			Color32 c32 = m_text_time.color;
			c32.r = 188;
			c32.g = 00;
			c32.b = 00;
			m_text_time.color =c32;
		}
	}

	void Update()
	{
		if(m_button_chest.IsInteractable() == false)
		{
			if(IsAchievementReady() == true)
			{
				m_button_chest.interactable = true;
				Color32 c32 = m_text_time.color;
				c32.r = 255;
				c32.g = 255;
				c32.b = 0;
				m_text_time.color =c32;
			}
			else
			{
				ulong curTime = (ulong)System.DateTime.Now.Ticks;
				ulong elapsedTime = curTime - lastChestOpen;
				ulong msElapsed = elapsedTime / TimeSpan.TicksPerMillisecond;
				// Despite its name this is in seconds. Example: 3725.4 s left gives hours 1, then
				// 125.4 s remain, giving minutes 02 and seconds 05, shown as "1:02:05".
				float msRemaining = (msToWait - msElapsed) / 1000;

				string msText = string.Empty;
				
				// Writes the Hour to the timer
				msText += (((int) msRemaining) / 3600).ToString() + ":";
				msRemaining -= (((int)msRemaining) / 3600) * 3600;
				
				// Writes the mins to the timer
				msText += ( ((int) msRemaining) / 60).ToString("00") + ":";
				
				// Writes the seconds
				msText += (((int)msRemaining) % 60).ToString("00");
				
				m_text_time.text = msText;
			}
		}
		else
		{
			m_text_time.text = "0:00:00";
		}
	}

	bool IsAchievementReady()
	{
		ulong curTime = (ulong)System.DateTime.Now.Ticks;
		
		ulong elapsedTime = curTime - lastChestOpen;
		
		ulong msElapsed = elapsedTime / TimeSpan.TicksPerMillisecond;
		// Calculates the time until the next chest is available and saves it to a float
		float msRemaining = (msToWait - msElapsed) / 1000;
		
		// Strictly negative, so the chest opens only once more than msToWait milliseconds have
		// passed.
		if(msRemaining < 0)
			return true;
		else
			return false;
	}


	

	public void AchievementClick()
	{
		int money = 0;
		// Integer Range excludes the top, so roll is 0 to 99: rolls below 80 (80 percent) give 50
		// to 249, rolls 80 to 94 give 250 to 499, and 95 to 99 give 500 to 999.
		int roll = UnityEngine.Random.Range(0,100);

		if(roll < 80)
			money = UnityEngine.Random.Range(50,250);
		else if(roll < 95)
			money = UnityEngine.Random.Range(250,500);
		else
			money = UnityEngine.Random.Range(500,1000);

		Messenger<int>.Broadcast("ShowMoney", money);

		Singleton<SoundManager>.Instance.PlaySound("gong", 1f);

		int curr_money = 0;
		if (SaveLoadManager.HasKey(SaveLoadManager.Type.MONEY))
		{
			curr_money = SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY);
		}

		curr_money += money;

		SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, curr_money);

		SaveLoadManager.save_all();
		
		// PlayerPrefs stores only int, float and string, so the 64-bit tick count is kept as text.
		lastChestOpen = (ulong)System.DateTime.Now.Ticks;
		PlayerPrefs.SetString("LastChestOpen", lastChestOpen.ToString());
		
		m_button_chest.interactable = false;
		Color32 c32 = m_text_time.color;
		c32.r = 255;
		c32.g = 93;
		c32.b = 82;
		m_text_time.color =c32;
	}
}
