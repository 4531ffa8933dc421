/*
 * Offers extra money for watching a rewarded video. ShowPanel(add_money, callback) stores the
 * callback and shows the amount. The base ShowPanel then activates the panel, enables the video
 * button only if a video is loaded, fades in a dark overlay and slides the panel up. The video
 * button shows a video tagged AddMoney and hides the panel. The stored callback runs later, when
 * an RVF message arrives with that tag, and only while this component is enabled to receive it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PanelAddMoney : AbstractPanel
{
    private Button m_button_back;
    private Button m_button_rewarded_video;
    private Text   m_text_money;
    
    private Image m_img_fade;

    private Transform m_panel;
    private Vector3 m_hide_position = new Vector3(0, 2000, 0);
    private Vector3 m_start_position = new Vector3(0, -2000, 0);

    private Callback m_callback;
    
    private void Awake()
    {
        // Sets the inherited move time to 0.5 seconds, the same length as the overlay fades below.
        m_time_move = 0.5F;
        
        m_button_back = transform.Find("Panel/ButtonBack").GetComponent<Button>();
        m_button_rewarded_video = transform.Find("Panel/ButtonRewardedVideo").GetComponent<Button>();
        m_text_money = transform.Find("Panel/TextMoney").GetComponent<Text>();

        m_img_fade = transform.Find("Fade").GetComponent<Image>();
        m_img_fade.gameObject.SetActive(false);
        
        m_panel = transform.Find("Panel");
        m_panel.gameObject.SetActive(false);

        m_button_back.onClick.AddListener(delegate {
            HidePanel();
        });

        // The panel hides whether or not a video was loaded; if none is loaded, nothing is shown
        // and this press brings no callback.
        m_button_rewarded_video.onClick.AddListener(delegate {
            
            if (Singleton<Appodeal_manager>.Instance.CheckIsLoadedRewardedVideo())
                Singleton<Appodeal_manager>.Instance.showRewardedVideo("AddMoney");
            
            HidePanel();
        });
    }

    /// <summary>
    /// The RVF listener exists only while this component is enabled, so a video that finishes while
    /// it is disabled never reaches the callback.
    /// </summary>
    void OnEnable() { Messenger<int, string, string>.AddListener("RVF", RewardedVideoFinished); }
    void OnDisable() { Messenger<int, string, string>.RemoveListener("RVF", RewardedVideoFinished); }
    
    private void RewardedVideoFinished(int amount, string name, string type)
    {
        // Other placements share the RVF message, so only the AddMoney tag runs this panel's
        // callback; the amount and name arguments are ignored.
        if (type != "AddMoney")
            return;

        if (m_callback != null) { m_callback(); }       
    }

    public void ShowPanel(int add_money, Callback callback)
    {
        // Each call replaces the callback, so only the most recent caller is notified.
        m_callback = callback;
        m_text_money.text = "+" + add_money.ToString();
        ShowPanel();
    }

    //
    // Panel Method Class
    //
    public override bool isActivePanel()
    {
        return m_panel.gameObject.activeSelf;
    }

    public override void ShowPanel()
    {
        m_panel.gameObject.SetActive(true);

        if (Singleton<Appodeal_manager>.Instance.CheckIsLoadedRewardedVideo())
        {
            m_button_rewarded_video.interactable = true;
        }
        else
        {
            m_button_rewarded_video.interactable = false;
        }
        
        StartCoroutine(ShowFade());
        StartCoroutine(MovePanel(m_start_position, new Vector3(0, 0, 0), m_panel));
    }

    public override void HidePanel()
    {
        StartCoroutine(HideFade());
        StartCoroutine(MovePanel(new Vector3(0, 0, 0), m_hide_position, m_panel, delegate {m_panel.gameObject.SetActive(false);}));
    }
    
    /// <summary>
    /// Lerps only the alpha, from 0 to 0.8 over 0.5 s, and keeps the image's RGB. On the last frame
    /// ElapsedTime can pass TotalTime, which gives t slightly above 1; Color.Lerp clamps this to 1.
    /// </summary>
    IEnumerator ShowFade()
    {
        m_img_fade.gameObject.SetActive(true);
        
        m_img_fade.enabled = true;
        Color start = m_img_fade.color;
        start.a = 0.0F;
        Color end = m_img_fade.color;
        end.a = 0.8f;  
        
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
    /// Runs ShowFade in reverse, from alpha 0.8 to 0, then disables the image and its object so
    /// that the overlay is no longer drawn.
    /// </summary>
    IEnumerator HideFade()
    {
        m_img_fade.enabled = true;
        Color start = m_img_fade.color;
        start.a = 0.8f;
        Color end   = m_img_fade.color;
        end.a   = 0.0f;  
        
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
}
