/*
 * Shows a dimmed, sliding dialog where the player types a code, and applies a saved reward when
 * the text matches one of two accepted codes. Awake finds its child objects by path and starts
 * with both the panel and the fade overlay hidden. ShowPanel and HidePanel each stop running
 * coroutines first, then run a fade and the inherited slide together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelCode : AbstractPanel
{
    
    private Button m_button_back;
    private Button m_button_ok;
    private InputField m_input_field;
    private Image m_img_fade;
    private Transform m_panel;

    private AbstractPanel.Callback m_callback;

    private Vector3 m_hide_position = new Vector3(0, 2000, 0);
    private Vector3 m_start_position = new Vector3(0, -2000, 0);

    private void Awake()
    {
        // Sets the inherited slide duration to half a second, matching the 0.5 s fade loops below.
        m_time_move = 0.5f;

        m_button_back = transform.Find("Panel/ButtonBack").GetComponent<Button>();
        m_button_ok = transform.Find("Panel/ButtonOK").GetComponent<Button>();
        m_input_field = transform.Find("Panel/InputFieldCode").GetComponent<InputField>();

        m_img_fade = transform.Find("Fade").GetComponent<Image>();
        m_img_fade.gameObject.SetActive(false);

        m_panel = transform.Find("Panel");
        m_panel.gameObject.SetActive(false);

        //события
        m_button_back.onClick.AddListener(() =>
        {
            HidePanel();
        });

        m_button_ok.onClick.AddListener(CheckCode);

    }

    /// <summary>
    /// The text is lowercased before comparing, so codes are accepted in any letter case; text
    /// matching neither code is ignored and the field is not cleared.
    /// </summary>
    private void CheckCode()
    {
        string s_data = m_input_field.text.ToLower();
        if (s_data == "iddqd")
        {
            Singleton<SoundManager>.Instance.PlaySound("gong", 1f);
            string s_prefix = "Tank_8_";

            // Entering this code again rewrites the same two keys with the same values, so it has
            // no cumulative effect.
            PlayerPrefs.SetInt(s_prefix + "hide", 0);
            PlayerPrefs.SetInt(s_prefix + "isbuy", 1);
            
        }else if(s_data == "katbikbest")
        {
            // The gong plays before the once-only check, so a repeated entry still sounds but
            // grants nothing more.
            Singleton<SoundManager>.Instance.PlaySound("gong", 1f);
            if (PlayerPrefs.HasKey("lovekatbik")) return;

            // The grant is marked before money is added, so the bonus is given only while this key
            // is absent.
            PlayerPrefs.SetInt("lovekatbik", 1);

            // A missing balance counts as zero: a stored 1200 becomes 4200, and a save with no
            // balance becomes 3000.
            int money = 0;
            if (PlayerPrefs.HasKey("MONEY"))
            {
                money = PlayerPrefs.GetInt("MONEY");
            }
            money += 3000;

            PlayerPrefs.SetInt("MONEY", money);
            
        }
    }

    public override bool isActivePanel()
    {
        return m_panel.gameObject.activeSelf;
    }

    

    public override void ShowPanel()
    {
        // Clears earlier input so a previous code is not shown again.
        m_input_field.text = string.Empty;
        m_panel.gameObject.SetActive(true);

        // Stops any hide in progress so its end callback cannot deactivate the panel after it has
        // been reopened.
        this.StopAllCoroutines();


        

        StartCoroutine(ShowFade());
        StartCoroutine(MovePanel(m_start_position, new Vector3(0, 0, 0), m_panel));
    }

    public override void HidePanel()
    {
        this.StopAllCoroutines();

        

        StartCoroutine(HideFade());
        // The panel is deactivated only after the slide ends, so isActivePanel stays true while it
        // is leaving.
        StartCoroutine(MovePanel(new Vector3(0, 0, 0), m_hide_position, m_panel, () =>
        {
            m_panel.gameObject.SetActive(false);
        }));
       
    }

    /// <summary>
    /// Fades the overlay from transparent to 0.8 alpha over 0.5 s, keeping its RGB, and leaves it
    /// on afterwards as the backdrop.
    /// </summary>
    private IEnumerator ShowFade()
    {
        m_img_fade.gameObject.SetActive(true);
        m_img_fade.enabled = true;
        Color c_1 = m_img_fade.color;
        c_1.a = 0;

        Color c_2 = m_img_fade.color;
        c_2.a = 0.8f;

        float ElapsedTime = 0;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            // The ratio can pass 1 on the last frame; Color.Lerp clamps it, so alpha ends exactly
            // on target. At 0.25 s the ratio is 0.5 and alpha is 0.4.
            m_img_fade.color = Color.Lerp(c_1, c_2, (ElapsedTime / TotalTime));
            yield return null;
        }
    }

    private IEnumerator HideFade()
    {
        m_img_fade.enabled = true;
        Color c_1 = m_img_fade.color;
        c_1.a = 0.8f;

        Color c_2 = m_img_fade.color;
        c_2.a = 0;

        float ElapsedTime = 0;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            m_img_fade.color = Color.Lerp(c_1, c_2, (ElapsedTime / TotalTime));
            yield return null;
        }

        // The overlay is turned off only after reaching zero alpha, so the whole fade stays
        // visible.
        m_img_fade.enabled = false;
        m_img_fade.gameObject.SetActive(false);
    }
}
