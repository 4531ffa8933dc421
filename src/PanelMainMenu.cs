/*
 * Shows the main menu panel, sliding it in from above and out downward, and turns its three
 * buttons into events for the surrounding menu code. Level select and settings hide the menu
 * before raising their events, while the third button raises its event and leaves the menu shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelMainMenu : AbstractPanel
{
    private Button m_button_select_level;
    private Button m_button_velmetor;
    private Button m_button_settings;
    private Transform m_panel;

    /// <summary>
    /// Exit goes below the screen and entry starts above it, so the menu travels downward both
    /// ways.
    /// </summary>
    private Vector3 m_hide_position = new Vector3(0, -2000, 0);
    private Vector3 m_start_position = new Vector3(0, 2000, 0);

    public event AbstractPanel.Callback OnClickSelectLevel;
    public event AbstractPanel.Callback OnClickSettings;
    public event AbstractPanel.Callback OnClickShowVelmetorPanel;

    private void Awake()
    {
        m_button_select_level = transform.Find("Panel/ButtonSelectLevel").GetComponent<Button>();
        m_button_velmetor = transform.Find("Panel/ButtonVelmetor").GetComponent<Button>();
        m_button_settings = transform.Find("Panel/ButtonSettings").GetComponent<Button>();
        m_panel = transform.Find("Panel");
        m_panel.gameObject.SetActive(false);

        //События
        m_button_select_level.onClick.AddListener(()=> 
        {
            // Hide runs before the event, so listeners can show their own panel while this one
            // slides away.
            HidePanel();
            if (OnClickSelectLevel!=null)
            {
                OnClickSelectLevel();
            }
            
        });

        m_button_settings.onClick.AddListener(()=> 
        {
            HidePanel();
            if (OnClickSettings!=null)
            {
                OnClickSettings();
            }
            
        });

        // The menu is not hidden here, so whatever the listener shows appears while the menu is
        // still open.
        m_button_velmetor.onClick.AddListener(()=> 
        {
            if (OnClickShowVelmetorPanel!=null)
            {
                OnClickShowVelmetorPanel();
            }
            
        });
    }

    public override bool isActivePanel()
    {
        return m_panel.gameObject.activeSelf;
    }

    

    public override void ShowPanel()
    {
        m_panel.gameObject.SetActive(true);
        
        // Stopping first keeps a pending hide callback from deactivating the reopened panel.
        this.StopAllCoroutines();
        StartCoroutine(MovePanel(m_start_position, new Vector3(0, 0, 0), m_panel));
    }

    public override void HidePanel()
    {
        this.StopAllCoroutines();
        // The panel is deactivated only when the slide ends, so isActivePanel stays true until
        // then.
        StartCoroutine(MovePanel(new Vector3(0, 0, 0), m_hide_position, m_panel, () =>
        {
            m_panel.gameObject.SetActive(false);
        }));
    }
}
