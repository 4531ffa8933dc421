/*
 * Gives a button an external link chosen by the m_type set in the inspector, and opens that link
 * with Application.OpenURL when the button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialButton : MonoBehaviour
{
    public enum TYPE
    {
        TWITTER,
        VK,
        OURGAME,
    }
    
    public TYPE m_type;

    private Button m_button;
    private string m_url;
    
    void Start()
    {
        // The link is chosen once, in Start, so changing m_type afterwards does not change what a
        // click opens.
        if(m_type == TYPE.TWITTER)
        {
            m_url = "https://twitter.com/ExampleStudio";
        }
        
        if(m_type == TYPE.VK)
        {
            m_url = "https://vk.com/examplestudio";
        }
        
        if(m_type == TYPE.OURGAME)
        {
            m_url = "https://play.google.com/store/apps/developer?id=Example Studio";
        }

        m_button = transform.GetComponent<Button>();
        m_button.onClick.AddListener(delegate {
            OpenURL(m_url);
        });
    }

    void OpenURL(string url)
    {
        Application.OpenURL(url);
    }
}
