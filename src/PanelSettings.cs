/*
 * Settings panel that keeps the sound and music toggles in step with PlayerPrefs and the
 * SoundManager volumes. It exposes back, code and privacy button presses as events for other code
 * to handle. Awake loads each saved flag into its toggle, or writes 1 on first run, applies both
 * volumes, and only then subscribes the change handlers. Show and hide stop running coroutines
 * before sliding, so reversing quickly does not leave two slides moving the panel at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSettings : AbstractPanel
{
    public event Callback OnClickBack = null;
    public event Callback OnClickCode = null;
    public event Callback OnPressButtonGDPR = null;
    
    private Button m_button_back;
    private Toggle m_toggle_sound;
    private Toggle m_toggle_music;
    private Button m_button_code;
    private Button m_button_gdpr_privacy;
    private Transform m_panel;
    /// <summary>
    /// The panel slides in from the right (x 2000) and out to the left (x -2000).
    /// </summary>
    private Vector3 m_hide_position = new Vector3(-2000, 0, 0);
    private Vector3 m_start_position = new Vector3(2000, 0, 0);

    private void Awake()
    {
        m_button_back = transform.Find("Panel/ButtonBack").GetComponent<Button>();
        m_toggle_sound = transform.Find("Panel/ToggleSound").GetComponent<Toggle>();
        m_toggle_music = transform.Find("Panel/ToggleMusic").GetComponent<Toggle>();
        m_button_code = transform.Find("Panel/ButtonCode").GetComponent<Button>();
        m_button_gdpr_privacy = transform.Find("Panel/ButtonGDPR").GetComponent<Button>();
        m_panel = transform.Find("Panel");

        m_panel.gameObject.SetActive(false);
        
        m_button_back.onClick.AddListener(delegate { 
            // The panel hides only if it is visible, but OnClickBack fires in either case.
            if (m_panel.gameObject.activeSelf) {
                HidePanel();        
            }
            if (OnClickBack != null) { OnClickBack(); }
        });

        m_button_code.onClick.AddListener(delegate {
            if (OnClickCode != null) { OnClickCode(); }
        });

        // With no saved key, 1 is stored and the toggle keeps the value set in the scene; any
        // saved value of 1 or more counts as on.
        if (PlayerPrefs.HasKey("MUSIC_ON"))
        {
            m_toggle_music.isOn = PlayerPrefs.GetInt("MUSIC_ON") >= 1 ? true : false;
        }
        else
        {
            PlayerPrefs.SetInt("MUSIC_ON", 1);
            PlayerPrefs.Save();
        }

        if (PlayerPrefs.HasKey("SOUND_ON"))
        {
            m_toggle_sound.isOn = PlayerPrefs.GetInt("SOUND_ON") >= 1 ? true : false;
        }
        else
        {
            PlayerPrefs.SetInt("SOUND_ON", 1);
            PlayerPrefs.Save();
        }

        // Volumes follow the toggles as loaded above. ToggleSound and ToggleMusic are subscribed
        // only below, so setting isOn above did not call them or save again.
        if (m_toggle_sound.isOn)
        {
            Singleton<SoundManager>.Instance.SoundVolume(1.0F);
        }
        else 
        {
            Singleton<SoundManager>.Instance.SoundVolume(0.0F);
        }

        if (m_toggle_music.isOn)
        {
            Singleton<SoundManager>.Instance.MusicVolume(1);
        }
        else
        {
            Singleton<SoundManager>.Instance.MusicVolume(0);
        }
        
        m_toggle_sound.onValueChanged.AddListener(ToggleSound);
        m_toggle_music.onValueChanged.AddListener(ToggleMusic);
        
        m_button_gdpr_privacy.onClick.AddListener(delegate {
             if (OnPressButtonGDPR != null) { OnPressButtonGDPR(); }
         });

         // A GameStart count of 0 or 1, or none saved, disables the code button; from 2 on, the
         // button keeps the state set in the scene.
         int game_start = PlayerPrefs.GetInt("GameStart", 0);
         if (game_start <= 1)
         {
             m_button_code.interactable = false;
         }
    }

    public override bool isActivePanel()
    {
        return m_panel.gameObject.activeSelf;
    }

    public override void ShowPanel()
    {
        StopAllCoroutines();
        m_panel.gameObject.SetActive(true);
        StartCoroutine(MovePanel(m_start_position, new Vector3(0, 0, 0), m_panel));
    }

    public override void HidePanel( )
    {
        StopAllCoroutines();
        StartCoroutine(MovePanel(new Vector3(0, 0, 0), m_hide_position, m_panel, delegate {m_panel.gameObject.SetActive(false);}));
    }
    
    /// <summary>
    /// Saves 1 or 0 right away and sets the sound volume to full or silent; ToggleMusic does the
    /// same for music under its own key.
    /// </summary>
    private void ToggleSound(bool value)
    {
        PlayerPrefs.SetInt("SOUND_ON", value ? 1 : 0);
        PlayerPrefs.Save();

        if (value) {
            Singleton<SoundManager>.Instance.SoundVolume(1.0F);
        }
        else {
            Singleton<SoundManager>.Instance.SoundVolume(0.0F);
        }
    
    }

    private void ToggleMusic(bool value)
    {
        PlayerPrefs.SetInt("MUSIC_ON", value ? 1 : 0);
        PlayerPrefs.Save();

        if (value)
        {
            Singleton<SoundManager>.Instance.MusicVolume(1);
        }
        else
        {
            Singleton<SoundManager>.Instance.MusicVolume(0);
        }
    }
    
    
}
