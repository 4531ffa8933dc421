/*
 * Shows a sliding panel with a button that opens an external store page and a back button, over a
 * half-dimmed overlay. As a plain MonoBehaviour it carries its own MovePanel coroutine and
 * callback delegate. The panel enters from the left and leaves to the right. ShowPanel stops
 * running coroutines first, while HidePanel starts its fade and slide alongside whatever is still
 * running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelGoVelmetorGames : MonoBehaviour
{
    /// <summary>
    /// Parameterless callback that MovePanel runs once a slide completes.
    /// </summary>
    public delegate void Callback_v2();

    private Button m_button_go_to_velmetor_games;
    private Button m_button_back;
    private Image m_img_fade;
    private Transform m_panel;


    /// <summary>
    /// Exit target on the right; entry starts from the mirrored point on the left.
    /// </summary>
    private Vector3 m_hide_position = new Vector3(2000, 0, 0);
    private Vector3 m_start_position = new Vector3(-2000, 0, 0);

    private void Awake()
    {
        m_button_go_to_velmetor_games = transform.Find("Panel/ButtonGoToVELMETOR").GetComponent<Button>();
        m_button_back = transform.Find("Panel/ButtonBack").GetComponent<Button>();

        m_img_fade = transform.Find("Fade").GetComponent<Image>();
        m_img_fade.gameObject.SetActive(false);

        m_panel = transform.Find("Panel");
        m_panel.gameObject.SetActive(false);

        //события
        m_button_go_to_velmetor_games.onClick.AddListener(()=> 
        {
            // Hands the URL to the platform, which opens it outside the game.
            Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
        });

        m_button_back.onClick.AddListener(()=> 
        {
            // Back is ignored when the panel is already inactive, so a click then does not run a
            // hide slide on a hidden panel.
            if (m_panel.gameObject.activeSelf)
               HidePanel();
        });
        

    }

    public void ShowPanel()
    {
        // Stopping first keeps a pending hide callback from deactivating the panel after it is
        // shown again.
        this.StopAllCoroutines();
        StartCoroutine(ShowFade());

        m_panel.gameObject.SetActive(true);
        StartCoroutine(MovePanel(m_start_position, new Vector3(0, 0, 0), m_panel));
    }

    public void HidePanel()
    {
        
        StartCoroutine(HideFade());

        StartCoroutine(MovePanel(new Vector3(0, 0, 0), m_hide_position, m_panel, () =>
        {
            m_panel.gameObject.SetActive(false);
        }));
    }

    /// <summary>
    /// Fades the overlay alpha from 0 to 0.5 over 0.5 s, keeping its RGB; the overlay stays on
    /// afterwards.
    /// </summary>
    private IEnumerator ShowFade()
    {
        m_img_fade.gameObject.SetActive(true);
        m_img_fade.enabled = true;
        Color c_1 = m_img_fade.color;
        c_1.a = 0;

        Color c_2 = m_img_fade.color;
        c_2.a = 0.5f;

        float ElapsedTime = 0;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            m_img_fade.color = Color.Lerp(c_1, c_2, (ElapsedTime / TotalTime));
            yield return null;
        }
    }

    private IEnumerator HideFade()
    {
        m_img_fade.enabled = true;
        Color c_1 = m_img_fade.color;
        c_1.a = 0.5f;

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

        m_img_fade.enabled = false;
        m_img_fade.gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves the panel's local position linearly from pos_start to pos_move over 0.5 s, then runs
    /// callback if one is given. Vector3.Lerp clamps the ratio, so the last frame lands exactly on
    /// pos_move; at 0.25 s on the way in from (-2000,0,0) the panel sits at (-1000,0,0).
    /// </summary>
    private IEnumerator MovePanel(Vector3 pos_start, Vector3 pos_move, Transform panel, Callback_v2 callback = null)
    {
        float ElapsedTime = 0;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            panel.localPosition = Vector3.Lerp(pos_start, pos_move, (ElapsedTime / TotalTime));
            yield return null;
        }

        if (callback != null) callback();
    }

}
