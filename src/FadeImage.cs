/*
 * Fades a full-screen Image's alpha in or out over one second and can run a callback when the fade
 * ends. SetFade stores the callback, stops any fade in progress and starts the matching coroutine
 * by name. Black snaps the image straight to opaque. The image starts hidden in Awake, is enabled
 * for every fade, and is disabled again only when a fade-out finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeImage : MonoBehaviour
{
    public delegate void CallBack();

    Image m_image;
    CallBack m_callback;
    /// <summary>
    /// Target alpha for a fade-in and starting alpha for a fade-out. AlphaFade clamps writes into
    /// 0..1, so 1.5 becomes 1.
    /// </summary>
    float m_alpha_fade = 1f;

    public float AlphaFade
    {
        get { return m_alpha_fade; }
        set
        {
            if (value > 1) value = 1;
            if (value < 0) value = 0;
            m_alpha_fade = value;
        }
    }

    private void Awake()
    {
        m_image = GetComponent<Image>();
        m_image.enabled = false;
    }

    public void Black()
    {
        // Makes the image opaque at once without stopping a running fade, which keeps overwriting
        // the color on its next frame.
        m_image.enabled = true;
        Color color = m_image.color;
        color.a = 1;
        m_image.color = color;
    }

    public void SetFade(bool value)
    {
        // Clearing the stored callback ensures this fade finishes without calling one left by an
        // earlier SetFade.
        m_callback = null;
        StopAllCoroutines();
        if (value)
            StartCoroutine("ShowImage");
        else
            StartCoroutine("HideImage");
    }

    public void SetFade(bool value, CallBack callback)
    {
        m_callback = callback;
        StopAllCoroutines();
        if (value)
            StartCoroutine("ShowImage");
        else
            StartCoroutine("HideImage");
    }

    IEnumerator ShowImage()
    {
        m_image.enabled = true;
        Color colorStart = m_image.color;
        // Always starts from alpha 0, whatever the current alpha. It uses scaled Time.deltaTime,
        // so it stalls while Time.timeScale is 0. With AlphaFade 0.5, alpha is 0.125 after 0.25 s.
        // Color.Lerp clamps the ratio, so the last frame lands exactly on the target.
        colorStart.a = 0;
        Color colorEnd = m_image.color;
        colorEnd.a = m_alpha_fade;
        float ElapsedTime = 0.0f;
        float TotalTime = 1.0f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            m_image.color = Color.Lerp(colorStart, colorEnd, (ElapsedTime / TotalTime));
            yield return null;
        }
        if (m_callback != null)
            m_callback();
    }

    IEnumerator HideImage()
    {
        m_image.enabled = true;
        Color colorStart = m_image.color;
        colorStart.a = m_alpha_fade;
        Color colorEnd = m_image.color;
        colorEnd.a = 0;
        float ElapsedTime = 0.0f;
        float TotalTime = 1f;
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            m_image.color = Color.Lerp(colorStart, colorEnd, (ElapsedTime / TotalTime));
            yield return null;
        }
        m_image.enabled = false;
        if (m_callback != null)
            m_callback();
    }
}
