/*
 * Rate-the-game prompt that decides in Start whether to show itself, from the RateUs and GameStart
 * values in PlayerPrefs. When shown, a fully opaque overlay fades in while the panel slides in
 * from the left; either button slides it out to the right and fades the overlay away. Accepting
 * stores RateUs as 1, which stops every later automatic prompt, and opens the store page. It has
 * its own MovePanel and fade coroutines, each running for 0.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RateUs : MonoBehaviour
{
    public delegate void Callback_v2();
    
    private Text m_text_title;
    private Text m_text;
    private Text m_text_lets_do;
    private Text m_text_another_time;
    private Button m_button_lets_do;
    private Button m_button_another_time;
    
    private Image m_img_fade;

    private Transform m_panel;
    private Vector3 m_hide_position = new Vector3(2000, 0, 0);
    private Vector3 m_start_position = new Vector3(-2000, 0, 0);

    /// <summary>
    /// Static, so once the prompt has shown, Start in any RateUs instance skips it for as long as
    /// the app keeps running, even across scene changes; nothing here resets it.
    /// </summary>
    private static bool m_is_shoow = false;
    
    private void Awake()
    {
        m_text_title = transform.Find("Panel/TextTitle").GetComponent<Text>();
        m_text = transform.Find("Panel/Text").GetComponent<Text>();
        m_text_lets_do = transform.Find("Panel/ButtonRateUs/Text").GetComponent<Text>();
        m_text_another_time = transform.Find("Panel/ButtonAnotherTime/Text").GetComponent<Text>();
        m_button_lets_do = transform.Find("Panel/ButtonRateUs").GetComponent<Button>();
        m_button_another_time = transform.Find("Panel/ButtonAnotherTime").GetComponent<Button>();

        m_img_fade = transform.Find("Fade").GetComponent<Image>();
        m_img_fade.gameObject.SetActive(false);
        
        m_panel = transform.Find("Panel");
        m_panel.gameObject.SetActive(false);

        m_button_another_time.onClick.AddListener(delegate {
            if (m_panel.gameObject.activeSelf)
            {
                HidePanel();
            }
        });

        m_button_lets_do.onClick.AddListener(delegate {
            // The flag is set before the store opens, so the prompt stays off even if no rating
            // follows.
            PlayerPrefs.SetInt("RateUs", 1);
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.rusttank");
            
            if (m_panel.gameObject.activeSelf)
            {
                HidePanel();
            }
        });
    }

    void Start()
    {
        int rate_us = PlayerPrefs.GetInt("RateUs", 0);
        // GameStart defaults to 0 when it is not saved, and 0 % 5 is 0, so an unsaved count also
        // shows the prompt. Counts 3, 5, 10 and 15 show it; 4 or 6 do not.
        int game_start = PlayerPrefs.GetInt("GameStart");
        if (rate_us == 0)
        {
            if (m_is_shoow == true) { return; }
            // show after third start
            if (game_start == 3) { ShowPanel(); }

            // show after 5
            else if(game_start % 5 == 0) { ShowPanel(); }   
        }
        
    }

    public void ShowPanel()
    {
        m_is_shoow = true;
        
        StartCoroutine(ShowFade());
        
        m_panel.gameObject.SetActive(true);
        StartCoroutine(MovePanel(m_start_position, new Vector3(0, 0, 0), m_panel));
    }

    public void HidePanel()
    {
        StartCoroutine(HideFade());
        StartCoroutine(MovePanel(new Vector3(0, 0, 0), m_hide_position, m_panel, delegate {m_panel.gameObject.SetActive(false);}));
    }
    
    /// <summary>
    /// Fades alpha from 0 to 1, which is fully opaque, unlike the 0.8 used by PanelAddMoney, and
    /// keeps the RGB. Color.Lerp clamps the overshoot on the last frame.
    /// </summary>
    IEnumerator ShowFade()
    {
        m_img_fade.gameObject.SetActive(true);
        
        m_img_fade.enabled = true;
        Color start = m_img_fade.color;
        start.a = 0;
        Color end = m_img_fade.color;
        end.a = 1;  
        
        float ElapsedTime = 0.0f;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            m_img_fade.color = Color.Lerp(start, end, (ElapsedTime / TotalTime));
            yield return null;
        }
    }

    /// <summary>
    /// Runs alongside the slide-out for the same 0.5 s, then disables the overlay so that nothing
    /// of it is still drawn.
    /// </summary>
    IEnumerator HideFade()
    {
        m_img_fade.enabled = true;
        Color start = m_img_fade.color;
        start.a = 1;
        Color end   = m_img_fade.color;
        end.a   = 0;  
        
        float ElapsedTime = 0.0f;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            m_img_fade.color = Color.Lerp(start, end, (ElapsedTime / TotalTime));
            yield return null;
        }
        m_img_fade.enabled = false;
        m_img_fade.gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves panel.localPosition in a straight line from pos_start to pos_move over 0.5 s, then
    /// calls callback. HidePanel uses the callback to deactivate the panel only once the slide has
    /// finished. On the last frame t can exceed 1; Vector3.Lerp clamps it, so the panel ends
    /// exactly at pos_move.
    /// </summary>
    IEnumerator MovePanel(Vector3 pos_start, Vector3 pos_move, Transform panel, Callback_v2 callback=null)
    {
        float ElapsedTime = 0.0f;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            panel.localPosition = Vector3.Lerp(pos_start, pos_move, (ElapsedTime / TotalTime));
            yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }
}
