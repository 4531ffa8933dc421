/*
 * Game-over panel that slides in from the right over a dimming overlay and raises its three
 * choices to listeners as events. Exit and Money hide the panel and raise their events at once.
 * Move instead requests a rewarded video, and OnClickMove is raised only when the RVF message
 * reports a finished ResetPlayer video while the panel is active. ShowPanel with amounts first
 * sets which buttons are usable from ad availability and the player's balance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PanelGameOver : AbstractPanel
{
    Button m_button_exit;
    Button m_button_move;
    Button m_button_money;
    Text m_text_money;
    Image m_imge_fade;
    Transform m_panel;

    /// <summary>
    /// Local positions for the slide: the panel enters from x 2000, rests at the origin and leaves
    /// toward x -2000.
    /// </summary>
    Vector3 m_hide_position = new Vector3(-2000, 0, 0);
    Vector3 m_start_position = new Vector3(2000, 0, 0);
    bool m_is_go_to_hide = true;

    public event Callback OnClickExit;
    public event Callback OnClickMove;
    public event Callback OnClickMoney;

    void Awake()
    {
        m_button_exit = transform.Find("Panel/ButtonExit").GetComponent<Button>();
        m_button_move = transform.Find("Panel/ButtonMove").GetComponent<Button>();
        m_button_money = transform.Find("Panel/ButtonMoney").GetComponent<Button>();
        m_text_money = transform.Find("Panel/ButtonMoney/Text").GetComponent<Text>();
        m_panel = transform.Find("Panel");
        // Panel and overlay start hidden, and the panel's active state is what isActivePanel
        // reports.
        m_panel.gameObject.SetActive(false);
        m_imge_fade = transform.Find("Fade").GetComponent<Image>();
        m_imge_fade.enabled = false;

        m_button_exit.onClick.AddListener(() =>
        {
            // Hiding only when active avoids replaying the slide-out on a panel that is already
            // hidden.
            if (m_panel.gameObject.activeSelf)
                HidePanel();
            if (OnClickExit != null)
                OnClickExit();
        });

        m_button_money.onClick.AddListener(() =>
        {
            if (m_panel.gameObject.activeSelf)
                HidePanel();
            if (OnClickMoney != null)
                OnClickMoney();
        });

        m_button_move.onClick.AddListener(() =>
        {
            // No event is raised here; the result arrives later through RewardedVideoFinished.
            if (Appodeal_manager.Instance.CheckIsLoadedRewardedVideo())
            {
                Appodeal_manager.Instance.showRewardedVideo("ResetPlayer");
            }
        });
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
        // The RVF message also carries other video types. Only ResetPlayer is handled, and only
        // while this panel is shown, so a video that finishes after the panel closed revives no
        // one.
        if (type != "ResetPlayer")
            return;

        if (!isActivePanel())
            return;

        if (m_panel.gameObject.activeSelf)
            HidePanel();
        if (OnClickMove != null)
            OnClickMove();
    }

    public void ShowPanel(int money, int money_for_life)
    {
        // Move is usable only while a rewarded video is loaded, checked once at show time.
        if (Appodeal_manager.Instance.CheckIsLoadedRewardedVideo())
            m_button_move.interactable = true;
        else
            m_button_move.interactable = false;

        m_text_money.text = money_for_life.ToString();
        // Money 800 against a price of 1000 disables the button; 1000 or more enables it. The
        // price is shown on the button either way.
        if (money < money_for_life)
            m_button_money.interactable = false;
        else
            m_button_money.interactable = true;
        ShowPanel();
    }

    public override bool isActivePanel()
    {
        return m_panel.gameObject.activeSelf;
    }

    override public void ShowPanel()
    {
        // Stopping all coroutines cancels a running hide, including its callback that would
        // otherwise deactivate the panel after it is shown again.
        StopAllCoroutines();
        StartCoroutine(ShowFade());
        m_panel.gameObject.SetActive(true);
        StartCoroutine(MovePanel(m_start_position, new Vector3(0, 0, 0), m_panel, null));
    }

    override public void HidePanel()
    {
        StopAllCoroutines();
        StartCoroutine(HideFade());
        // The panel is deactivated only when the slide finishes, so isActivePanel stays true
        // during the slide-out.
        StartCoroutine(MovePanel(new Vector3(0, 0, 0), m_hide_position, m_panel, () =>
        {
            m_panel.gameObject.SetActive(false);
        }));
    }

    IEnumerator ShowFade()
    {
        m_imge_fade.enabled = true;
        Color colorStart = m_imge_fade.color;
        colorStart.a = 0;
        Color colorEnd = m_imge_fade.color;
        // The overlay tweens between alpha 0 and 0.9 over 0.5 s on unscaled time.
        colorEnd.a = 0.9f;
        float ElapsedTime = 0.0f;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.unscaledDeltaTime;
            m_imge_fade.color = Color.Lerp(colorStart, colorEnd, (ElapsedTime / TotalTime));
            yield return null;
        }
    }

    IEnumerator HideFade()
    {
        m_imge_fade.enabled = true;
        Color colorStart = m_imge_fade.color;
        colorStart.a = 0.9f;
        Color colorEnd = m_imge_fade.color;
        colorEnd.a = 0;
        float ElapsedTime = 0.0f;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.unscaledDeltaTime;
            m_imge_fade.color = Color.Lerp(colorStart, colorEnd, (ElapsedTime / TotalTime));
            yield return null;
        }
        m_imge_fade.enabled = false;
    }
}
