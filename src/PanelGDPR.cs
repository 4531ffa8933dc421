using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PanelGDPR : AbstractPanel
{
    private Button m_button_ok;
    private Image m_img_fade;
    private Transform m_panel;

    private Vector3 m_hide_position = new Vector3(0, 2000, 0);
    private Vector3 m_start_position = new Vector3(0, -2000, 0);

    private void Awake()
    {
        m_time_move = 0.5f;

        m_button_ok = transform.Find("Panel/ButtonOK").GetComponent<Button>();

        m_img_fade = transform.Find("Fade").GetComponent<Image>();
        m_img_fade.gameObject.SetActive(false);

        m_panel = transform.Find("Panel");
        m_panel.gameObject.SetActive(false);

        m_button_ok.onClick.AddListener(() =>
        {
            PlayerPrefs.SetInt("result_gdpr", 1);
            PlayerPrefs.SetInt("result_gdpr_sdk", 1);
            PlayerPrefs.Save();
            HidePanel();
        });
    }

    public override bool isActivePanel()
    {
        return m_panel.gameObject.activeSelf;
    }

    public override void ShowPanel()
    {
        m_panel.gameObject.SetActive(true);
        this.StopAllCoroutines();
        StartCoroutine(ShowFade());
        StartCoroutine(MovePanel(m_start_position, new Vector3(0, 0, 0), m_panel));
    }

    public override void HidePanel()
    {
        this.StopAllCoroutines();
        StartCoroutine(HideFade());
        StartCoroutine(MovePanel(new Vector3(0, 0, 0), m_hide_position, m_panel, () =>
        {
            m_panel.gameObject.SetActive(false);
        }));
    }

    private IEnumerator ShowFade()
    {
        m_img_fade.gameObject.SetActive(true);
        m_img_fade.enabled = true;
        Color c_1 = m_img_fade.color;
        c_1.a = 0;

        Color c_2 = m_img_fade.color;
        c_2.a = 0.8f;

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
        c_1.a = 0.8f;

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
}
