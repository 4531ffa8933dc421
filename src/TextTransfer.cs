/*
 * In Start, replaces this object's Text with m_ru_string when the system language is Russian;
 * otherwise the text is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextTransfer : MonoBehaviour
{
    private Text m_text;
    public string m_ru_string;

    void Awake()
    {
        m_text = transform.GetComponent<Text>();
    }

    void Start()
    {
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            m_text.text = m_ru_string;
        }
    }

}
