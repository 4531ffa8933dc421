/*
 * Pause menu that freezes the game by setting Time.timeScale to 0 on show and restores it to 1
 * only when its slide-out finishes. Back and Replay hide the panel and then raise their events;
 * Play only hides it. Its own animations, a 0.5 s overlay fade and a one-second slide, run on
 * unscaled time, so they play while the game is frozen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PanelPause : MonoBehaviour
{
    public delegate void Callback();

    Button m_button_back;
    Button m_button_replay;
    Button m_button_play;
    Text m_text_level;
    Image m_imge_fade;

    Transform m_panel;

    Vector3 m_hide_position = new Vector3(-2000, 0, 0);
    Vector3 m_start_position = new Vector3(2000, 0, 0);

    /// <summary>
    /// Duration in seconds of each slide made by MovePanel.
    /// </summary>
    float m_time_move = 1f;

    public event Callback OnClickBack;
    public event Callback OnClickReplay;

    void Awake()
    {
        m_button_back = transform.Find("Panel/ButtonExit").GetComponent<Button>();
        m_button_replay = transform.Find("Panel/ButtonReplay").GetComponent<Button>();
        m_button_play = transform.Find("Panel/ButtonPlay").GetComponent<Button>();
        m_text_level = transform.Find("Panel/TextLevel").GetComponent<Text>();
        m_imge_fade = transform.Find("Fade").GetComponent<Image>();
        m_imge_fade.enabled = false;

        m_panel = transform.Find("Panel");
        m_panel.gameObject.SetActive(false);

        m_button_back.onClick.AddListener(() =>
        {
            // The event fires right after the hide starts, while Time.timeScale stays 0 for about
            // another second.
            if (m_panel.gameObject.activeSelf)
                HidePanel();
            if (OnClickBack != null)
                OnClickBack();
        });

        m_button_replay.onClick.AddListener(() =>
        {
            if (m_panel.gameObject.activeSelf)
                HidePanel();
            if (OnClickReplay != null)
                OnClickReplay();
        });

        m_button_play.onClick.AddListener(() =>
        {
            if (m_panel.gameObject.activeSelf)
                HidePanel();
        });
    }

    public void SetLevelText(int level)
    {
        m_text_level.text = "Level: " + level.ToString();
    }

    public bool isActivePanel()
    {
        return m_panel.gameObject.activeSelf;
    }

    public void ShowPanel()
    {
        // Freezing first means gameplay stops at once while the panel animates in.
        Time.timeScale = 0;
        // Cancels a running hide, so its callback never restores timeScale while the panel is
        // shown again.
        StopAllCoroutines();
        StartCoroutine(ShowFade());
        m_panel.gameObject.SetActive(true);
        StartCoroutine(MovePanel(m_start_position, new Vector3(0, 0, 0), m_panel));
    }

    public void HidePanel()
    {
        StopAllCoroutines();
        StartCoroutine(HideFade());
        StartCoroutine(MovePanel(new Vector3(0, 0, 0), m_hide_position, m_panel, () =>
        {
            m_panel.gameObject.SetActive(false);
            // Unfreezing here rather than at the start of the hide keeps gameplay stopped until
            // the panel is off screen.
            Time.timeScale = 1;
        }));
    }

    protected IEnumerator MovePanel(Vector3 pos_start, Vector3 pos_move, Transform panel, Callback callback = null)
    {
        float ElapsedTime = 0.0f;
        float TotalTime = this.m_time_move;
        // Vector3.Lerp clamps the ratio to 1, so the last frame places the panel exactly at
        // pos_move even when elapsed time overshoots. The callback runs once the loop ends.
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.unscaledDeltaTime;
            panel.localPosition = Vector3.Lerp(pos_start, pos_move, (ElapsedTime / TotalTime));
            yield return null;
        }
        if (callback != null)
            callback();
    }

    IEnumerator ShowFade()
    {
        m_imge_fade.enabled = true;
        Color colorStart = m_imge_fade.color;
        colorStart.a = 0;
        Color colorEnd = m_imge_fade.color;
        // HideFade starts from 0.9 whatever the current alpha, so an interrupted show jumps to 0.9
        // before fading out.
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
