/*
 * Level-select page for one world. Awake reads every child of PanelLevelButtons and takes each
 * button's level number from the digits in its name. It wires each button to raise OnLoadLevel
 * with that number and then slide away; the exit, previous and next buttons raise their events
 * with m_curr_world. Each time the page is shown, buttons above the saved PROGRESSLEVEL are
 * disabled.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class PanelWorld : AbstractPanel
{
    public delegate void CallbackString(string level);
    public event CallbackString OnLoadLevel = null;
    
    public delegate void CallbackInt(int value);
    public event CallbackInt OnPrevWorld = null;
    public event CallbackInt OnNextworld = null;
    public event CallbackInt OnHide = null;
    
    private struct BtnInfo
    {
        public int level;
        public Button button;
    };
    
    private Transform m_panel;
    /// <summary>
    /// Public so the scene can set which world this page shows; Awake reads it, and every
    /// navigation event passes it.
    /// </summary>
    public int m_curr_world = 1;
    private List<BtnInfo> m_buttons = new List<BtnInfo>();
    private Vector3 m_hide_position = new Vector3(-2000, 0, 0);
    private Vector3 m_start_position = new Vector3(2000, 0, 0);

    private void Awake()
    {
        m_time_move = 0.5F;
        // The whole object is what slides and is later deactivated, not a child panel.
        m_panel = transform;
        
        Transform panel = transform.Find("PanelLevelButtons");
       
        int max_level = 0;
        for (int i = 0, n = panel.childCount; i < n; ++i)
        {
            Button a_btn = panel.GetChild(i).GetComponent<Button>();
            // Every run of non-digits is removed and the remaining digits are joined: a name like
            // Level_12 gives 12, and W1_L2 gives 12 as well.
            int level = Convert.ToInt32(Regex.Replace(a_btn.name, "[^\\d]+", string.Empty));

            BtnInfo info = new BtnInfo();
            info.level = level;
            info.button = a_btn;
            m_buttons.Add(info);
            
            // level is declared anew on each iteration, so each delegate keeps its own button's
            // number.
            a_btn.onClick.AddListener(delegate {
                if (OnLoadLevel != null) { OnLoadLevel(level.ToString()); }
                HidePanel();
            });
           
            if (max_level < level) { max_level = level; }
        }

        Button btn_exit = transform.Find("ButtonExit").GetComponent<Button>();
        if (btn_exit != null)
        {
            btn_exit.onClick.AddListener(delegate {
                if (OnHide != null) { OnHide(m_curr_world); }
                HidePanel();
            });
        }

        
        Transform btn_prev = transform.Find("ButtonPrev");
        if (btn_prev != null)
        {
            btn_prev.GetComponent<Button>().onClick.AddListener(delegate {
                if (OnPrevWorld != null) { OnPrevWorld(m_curr_world); }
                HidePanel();
            });
        }

        Transform btn_next = transform.Find("ButtonNext");
        if (btn_next != null)
        {
            btn_next.GetComponent<Button>().onClick.AddListener(delegate {
                if (OnNextworld != null) { OnNextworld(m_curr_world); }
                HidePanel();
            });

            // Next is hidden when this world's highest level is at or above saved progress.
            // Example: with max 10, progress 10 hides it and progress 11 leaves it shown. World 2
            // hides it regardless.
            int curr_progress = 1;
            if (PlayerPrefs.HasKey("PROGRESSLEVEL")) { curr_progress = PlayerPrefs.GetInt("PROGRESSLEVEL"); }

            if (max_level >= curr_progress)
                btn_next.gameObject.SetActive(false);

            if (m_curr_world == 2)
                btn_next.gameObject.SetActive(false);
        }

    }

    public override bool isActivePanel()
    {
        return m_panel.gameObject.activeSelf;
    }

    public override void ShowPanel()
    {
        ButtonUpdate();
        StopAllCoroutines();
        StartCoroutine(MovePanel(m_start_position, new Vector3(0, 0, 0), m_panel));
    }

    public override void HidePanel( )
    {
        StopAllCoroutines();
        StartCoroutine(MovePanel(new Vector3(0, 0, 0), m_hide_position , m_panel,  delegate { m_panel.gameObject.SetActive(false); }));
    }

    /// <summary>
    /// Missing progress counts as 1, so on a first run only level 1 and lower are enabled; a button
    /// is locked only when its number is strictly above progress.
    /// </summary>
    private void ButtonUpdate()
    {
        int curr_progress = 1;
        if (PlayerPrefs.HasKey("PROGRESSLEVEL")) { curr_progress = PlayerPrefs.GetInt("PROGRESSLEVEL"); }

        foreach (BtnInfo info in m_buttons)
        {
            if (info.level > curr_progress)
            {
                info.button.interactable = false;
            }
            else
            {
                info.button.interactable = true;
            }
        }
    }
    
}
