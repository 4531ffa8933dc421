/*
 * Pauses and resumes the game from cross-platform input buttons by setting Time.timeScale, so
 * anything driven by scaled time stops. "Pause" flips the state; pausing also shows the panel and
 * plays its deployment animation. "pause_play" always hides the panel and resumes. The fade image
 * is shown exactly while the paused flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pause : MonoBehaviour {
    bool m_is_pause;
    public Image m_fade_pause_image;
    public Transform m_transform_panel_pause;
    Animator m_panel_pause_animator;
	// Use this for initialization
	void Start () {
        // Start must run before the first pause press, because Update plays the animation through
        // this cached Animator.
        m_panel_pause_animator = m_transform_panel_pause.GetComponent<Animator>();
        m_transform_panel_pause.gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
        if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp("Pause"))
        {
            if (m_is_pause)
            {
                Time.timeScale = 1;
                m_is_pause = false;
            }
            else
            {
                Time.timeScale = 0;
                m_is_pause = true;
                m_transform_panel_pause.gameObject.SetActive(true);
                m_panel_pause_animator.Play("deployment_pause_menu");
            }
            m_fade_pause_image.enabled = m_is_pause;
        }

        if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp("pause_play"))
        {
            m_transform_panel_pause.gameObject.SetActive(false);
            Time.timeScale = 1;
            m_is_pause = false;
            m_fade_pause_image.enabled = m_is_pause;
        }
    }

    public void on_pause()
    {
    }

    public void off_pause()
    {

    }
}
