/*
 * Runs one level's flow. It wires the pause, game-over and ad panels under its Canvas to scene
 * changes and reacts to the DestroyPlayer and NextLevel messages. A death leads through an
 * optional ad countdown to the game-over panel. Its choices either leave through a fade to another
 * scene or revive the player for money or a rewarded video and show the briefing again. Finishing
 * a level advances saved progress, shows a completion message and fades to the next-level scene.
 * Every scene change waits for FadeImage's fade-in callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    FadeImage m_fade_image;
    Button m_button_pause;

    PanelPause m_panel_pause;
    PanelGameOver m_panel_game_over;
    ManagerMoney m_manager_money;
    TextBrifingManager m_text_brifing_manager;
    MainTargetLevel m_main_target_level;
    PanelAd m_panel_ad;

    /// <summary>
    /// Price of a revive bought with money. It doubles after each purchase, so it goes 1000, 2000,
    /// 4000 within one scene load.
    /// </summary>
    public int m_money_for_life = 1000;

    void Awake()
    {
        // Paths are relative to this object. A missing child makes Find return null, and the
        // GetComponent call then throws.
        m_fade_image = transform.Find("Canvas/ImageFade").GetComponent<FadeImage>();
        m_button_pause = transform.Find("Canvas/PauseButton").GetComponent<Button>();
        m_panel_pause = transform.Find("Canvas/PanelPause").GetComponent<PanelPause>();
        m_panel_game_over = transform.Find("Canvas/PanelGameOver").GetComponent<PanelGameOver>();
        m_manager_money = transform.Find("Canvas/Money").GetComponent<ManagerMoney>();
        m_text_brifing_manager = transform.Find("Canvas/PanelText").GetComponent<TextBrifingManager>();
        m_panel_ad = transform.Find("Canvas/PanelAdvertising").GetComponent<PanelAd>();

        // Finding the level object is optional here, but Start and both revive handlers read its
        // briefing text.
        GameObject level = GameObject.Find("Level");
        if (level != null)
        {
            m_main_target_level = level.GetComponent<MainTargetLevel>();
        }

        // Back from the pause panel and Exit from the game-over panel both lead to the game_over
        // scene.
        m_panel_pause.OnClickBack += LoadGameOver;
        m_panel_pause.OnClickReplay += Replay;

        m_panel_game_over.OnClickExit += LoadGameOver;
        m_panel_game_over.OnClickMoney += BuyLifeForMoney;
        m_panel_game_over.OnClickMove += LifeForVideo;

        m_button_pause.onClick.AddListener(() =>
        {
            m_panel_pause.ShowPanel();
        });

        Constants.set_last_scene(SceneManager.GetActiveScene().name);
    }

    void OnEnable()
    {
        // Subscribed in OnEnable and removed in OnDisable, so a disabled manager receives neither
        // message.
        Messenger.AddListener("DestroyPlayer", DestroyPlayer);
        Messenger.AddListener("NextLevel", NextLevel);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("DestroyPlayer", DestroyPlayer);
        Messenger.RemoveListener("NextLevel", NextLevel);
    }

    void Start()
    {
        m_panel_pause.SetLevelText(Constants.get_number_last_loaded_scene());
        m_text_brifing_manager.ShowPanel(m_main_target_level.TextBrifing, Constants.get_number_last_loaded_scene(), null);
        // Only levels 1, 3, 5, 10 and 13 send an analytics event; every other number falls
        // through.
        switch (Constants.get_number_last_loaded_scene())
        {
            case 1:
                unity_analytics.Instance.CustomEvent(unity_analytics.EventName.LEVEL_1);
                break;
            case 3:
                unity_analytics.Instance.CustomEvent(unity_analytics.EventName.LEVEL_3);
                break;
            case 5:
                unity_analytics.Instance.CustomEvent(unity_analytics.EventName.LEVEL_5);
                break;
            case 10:
                unity_analytics.Instance.CustomEvent(unity_analytics.EventName.LEVEL_10);
                break;
            case 13:
                unity_analytics.Instance.CustomEvent(unity_analytics.EventName.LEVEL_13);
                break;
        }
    }

    void DestroyPlayer()
    {
        unity_analytics.Instance.CustomEvent(unity_analytics.EventName.Death);
        StartCoroutine(ShowPanelGameOver());
    }

    IEnumerator ShowPanelGameOver()
    {
        // When an interstitial or skippable video is available, a 3-2-1 countdown appears over
        // PanelAd. It shows 3 for 1 s and 2 for 0.5 s, then 1 while the overlay fades. The ad is
        // requested 0.5 s later, and the panel appears 1 s after that, about 3.1 s after death.
        // WaitForSeconds uses scaled time.
        yield return new WaitForSeconds(0.1f);
        if (Appodeal_manager.Instance.CheckInterstitialOrSkippableVideo())
        {
            m_panel_ad.ShowAd();
            m_panel_ad.SetText(" 3");
            yield return new WaitForSeconds(1f);
            m_panel_ad.SetText(" 2");
            yield return new WaitForSeconds(0.5f);
            m_panel_ad.SetText(" 1");
            m_panel_ad.HideAd();
            yield return new WaitForSeconds(0.5f);
            Appodeal_manager.Instance.tryShowInterstitialOrSkippableVideo();
            yield return new WaitForSeconds(1f);
        }
        // The panel receives the current balance and price so it can disable the money button when
        // the balance is short.
        m_panel_game_over.ShowPanel(m_manager_money.Money, m_money_for_life);
    }

    void NextLevel()
    {
        // Progress defaults to 1 when nothing is saved and advances only when the finished level
        // equals the stored progress. Finishing level 3 with progress 3 saves 4; replaying level 2
        // with progress 4 saves nothing.
        int progess = 1;
        int current = Constants.get_number_last_loaded_scene();
        if (SaveLoadManager.HasKey(SaveLoadManager.Type.PROGRESSLEVEL))
        {
            progess = SaveLoadManager.GetInt(SaveLoadManager.Type.PROGRESSLEVEL);
        }
        if (current == progess)
        {
            SaveLoadManager.SetInt(SaveLoadManager.Type.PROGRESSLEVEL, current + 1);
        }

        m_text_brifing_manager.Show("MISSION COMPLETE", () =>
        {
            // The scene loads only after the completion message's callback and then the one-second
            // fade-in.
            m_fade_image.SetFade(true, () => { SceneManager.LoadScene("next_level"); });
        });
    }

    void LoadGameOver()
    {
        // PanelPause calls this right after starting its hide, while Time.timeScale is still 0.
        // The fade uses scaled time, so it advances once that hide restores timeScale to 1.
        m_fade_image.SetFade(true, () => { SceneManager.LoadScene("game_over"); });
    }

    void Replay()
    {
        // Reloads the current scene by build index after the same fade.
        m_fade_image.SetFade(true, () => { SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex); });
    }

    void BuyLifeForMoney()
    {
        // Nothing happens when the balance is below the price.
        if (m_manager_money.Money >= m_money_for_life)
        {
            // The deduction goes out as a negative pl1_mon message. The saved MONEY is Money as
            // read right after that broadcast.
            Messenger<int>.Broadcast("pl1_mon", -m_money_for_life);
            SaveLoadManager.SetInt(SaveLoadManager.Type.MONEY, m_manager_money.Money);
            Messenger.Broadcast("pl1_rest_life");
            m_money_for_life *= 2;
            m_text_brifing_manager.ShowPanel(m_main_target_level.TextBrifing, Constants.get_number_last_loaded_scene(), null);
        }
    }

    void LifeForVideo()
    {
        // Revives without cost. PanelGameOver calls this only after a rewarded video finishes with
        // type ResetPlayer.
        Messenger.Broadcast("pl1_rest_life");
        m_text_brifing_manager.ShowPanel(m_main_target_level.TextBrifing, Constants.get_number_last_loaded_scene(), null);
    }
}
