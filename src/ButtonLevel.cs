/*
 * Unlocks this level button when the MainMenuManager two parents up reports ProgressLevel at least
 * m_my_level; values below one become one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLevel : MonoBehaviour {

    Button m_button;
    public int m_my_level = 1;
    int m_progress_level = 1;
    void Awake() {
        if (m_my_level < 1)
        {
            m_my_level = 1;
        }
        m_button = GetComponent<Button>();
    }
    void Start() {
        m_progress_level = transform.parent.parent.GetComponent<MainMenuManager>().ProgressLevel;
        if(m_progress_level >= m_my_level)
        {
            m_button.interactable = true;
        }
    }
}
