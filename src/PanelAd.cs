/*
 * Shows a dimmed overlay with a text made of a prefix, read from the Text component at Start,
 * followed by whatever SetText appends. ShowAd and HideAd each stop the other's fade and run a
 * half-second alpha tween on unscaled time, so it also runs while the game is paused.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PanelAd : MonoBehaviour {

    Image m_imge_fade;
    Text m_text_ad;
    /// <summary>
    /// Prefix captured in Start; SetText(" 2") yields that prefix followed by " 2".
    /// </summary>
    string m_text;

    void Awake()
    {
        m_text_ad = transform.Find("Text").GetComponent<Text>();
        m_text_ad.enabled = false;
        m_imge_fade = transform.Find("Fade").GetComponent<Image>();
        m_imge_fade.enabled = false;
    }

    void Start()
    {
        m_text = m_text_ad.text;
    }

    public void SetText(string text)
    {
        m_text_ad.text = m_text+text;
    }

    public void ShowAd()
    {
        // Stopping first keeps a half-finished hide from disabling the overlay after it is shown
        // again.
        StopAllCoroutines();
        StartCoroutine(ShowFade());
    }

    public void HideAd()
    {
        StopAllCoroutines();
        StartCoroutine(HideFade());
    }

    IEnumerator ShowFade()
    {
        m_imge_fade.enabled = true;
        m_text_ad.enabled = true;
        Color colorStart = m_imge_fade.color;
        colorStart.a = 0;
        Color colorEnd = m_imge_fade.color;
        // Fades up to 0.9, not fully opaque. HideFade starts from that same 0.9 whatever the
        // current alpha.
        colorEnd.a = 0.9f;
        float ElapsedTime = 0.0f;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.unscaledDeltaTime;
            m_imge_fade.color = Color.Lerp(colorStart, colorEnd, (ElapsedTime / TotalTime));
            yield return null;
        }
    }

    IEnumerator HideFade()
    {
        m_imge_fade.enabled = true;
        Color colorStart = m_imge_fade.color;
        colorStart.a = 0.9f;
        Color colorEnd = m_imge_fade.color;
        colorEnd.a = 0;
        float ElapsedTime = 0.0f;
        float TotalTime = 0.5f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.unscaledDeltaTime;
            m_imge_fade.color = Color.Lerp(colorStart, colorEnd, (ElapsedTime / TotalTime));
            yield return null;
        }
        // Both parts are disabled only after the fade completes, so an interrupted hide leaves
        // them enabled.
        m_imge_fade.enabled = false;
        m_text_ad.enabled = false;
    }
}
