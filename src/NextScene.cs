/*
 * Runs the level-complete screen. Start caches the fade image, the panel and three buttons, starts
 * from black and fades in, slides the result panel up and plays a non-looping music track. While
 * the panel slides in, a coroutine reveals the level score, total score, level gold and total
 * money one after another. Each button starts a fade to black whose completion callback loads a
 * scene, and slides the panel out at once; Escape triggers the exit button once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NextScene : AbstractPanel
{
    public Text m_text_score;
    public Text m_text_total_score;
    public Text m_text_gold;
    public Text m_text_total_gold;
    
    private Button m_button_exit;
    private Button m_button_replay;
    private Button m_button_next;
    
    private FadeImage m_fade_image;
    private Transform m_panel;
    /// <summary>
    /// The panel enters from below (y -2000) to the origin and leaves upward to y 2000.
    /// </summary>
    private Vector3 m_hide_position = new Vector3(0, 2000, 0);
    private Vector3 m_start_position = new Vector3(0, -2000, 0);

    /// <summary>
    /// Set on the first Escape press so that later presses do not start more fades and scene loads.
    /// </summary>
    private bool m_stop_escape = false;
    
    void Start()
    {
        m_fade_image = transform.Find("ImageFade").GetComponent<FadeImage>();
        m_button_exit = transform.Find("PanelNextLevel/ButtonExit").GetComponent<Button>();
        m_button_replay = transform.Find("PanelNextLevel/ButtonReplay").GetComponent<Button>();
        m_button_next = transform.Find("PanelNextLevel/ButtonNext").GetComponent<Button>();
        m_panel = transform.Find("PanelNextLevel");
        
        m_panel.gameObject.SetActive(false);

        m_button_exit.onClick.AddListener(delegate {
            m_fade_image.SetFade(true, delegate
            {
                SceneManager.LoadScene("menu");
            });
            
            HidePanel();
        });
        
        m_button_next.onClick.AddListener(delegate {
             
            m_fade_image.SetFade(true, delegate
            {
                int last = Constants.get_number_last_loaded_scene();
                // The last loaded level number is incremented first. Up to 14 the new level is
                // stored as the scene to load after the shop. Example: last 3 stores level_4 and
                // opens tank_shop, while last 14 gives 15 and goes to the congratulation scene.
                if ((last = last + 1) <= 14)
                {
                    Singleton<NextLoadScene>.Instance.NextScene = "level_" + last.ToString();
                    SceneManager.LoadScene("tank_shop");
                }
                else
                {
                    go_to_end_game();
                }
            });

            HidePanel();
        });
        
        m_button_replay.onClick.AddListener(delegate { 
            
            m_fade_image.SetFade(true, delegate
            {
                int last = Constants.get_number_last_loaded_scene();
                // A stored value of 0 or below replays level_1.
                if (last <= 0) { last = 1; }
                SceneManager.LoadScene("level_" + last.ToString());
            });
            
            HidePanel();
        });
        
        // The screen is set to black before SetFade(false) is called, so the scene opens from
        // black.
        m_fade_image.Black();
        m_fade_image.SetFade(false);

        ShowPanel();
        
        Singleton<SoundManager>.Instance.PlayMusic("Success_2", false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && m_stop_escape == false) {

            m_stop_escape = true;
            m_button_exit.onClick.Invoke();
        }
    }

    /// <summary>
    /// Delays of 1, 0.5, 0.5 and 0.5 seconds put the four values on screen at 1.0, 1.5, 2.0 and 2.5
    /// seconds after ShowPanel.
    /// </summary>
    IEnumerator ShowTotalAndGold()
    {
        yield return new WaitForSeconds(1.0F);
        
        m_text_score.text = Constants.ScoreLevel.ToString();
        
        yield return new WaitForSeconds(0.5F);
        m_text_total_score.text = SaveLoadManager.GetString(SaveLoadManager.Type.SCORE);
        
        yield return new WaitForSeconds(0.5F);
        m_text_gold.text = Constants.GoldLevel.ToString();
        
        yield return new WaitForSeconds(0.5F);
        m_text_total_gold.text = SaveLoadManager.GetInt(SaveLoadManager.Type.MONEY).ToString();
    }

    void go_to_end_game()
    {
        SceneManager.LoadScene("congratulation");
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
        StartCoroutine(ShowTotalAndGold());
        StartCoroutine(MovePanel(m_start_position, new Vector3(0, 0, 0), m_panel));
    }

    public override void HidePanel()
    {
        // The panel is deactivated only in the callback after the slide-out, so it stays visible
        // while it moves.
        StartCoroutine(MovePanel(new Vector3(0, 0, 0), m_hide_position , m_panel,  delegate { m_panel.gameObject.SetActive(false); }));
    }
}
