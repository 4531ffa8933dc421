/*
 * Shows a modal purchase prompt. ShowPanel(price, money, callback) stores the callback, puts the
 * price on the buy button and enables that button only when the money covers the price, then
 * activates the panel, fades in an overlay and slides the panel to the origin. Buy runs the stored
 * callback and then hides; back only hides. Hiding fades the overlay out and deactivates the panel
 * when the slide completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelBuyDialog : AbstractPanel {
    // Кнопки
    private Button m_button_back;								// Кнопка возврата 
    //Для окна запрос на покупку
    private Button m_button_buy;								// Кнопка покупки 
    private Text m_button_text;									// Текст для кнопки покупки

    // Исчезающая панель
    private Image m_img_fade;   									  			// Компонент Image
    private Transform m_panel;
    // Колбек для вызова
    private Callback m_callback;

    // Положение окна скрытого
    private Vector3 m_hide_position = new Vector3(0.0f, 2000.0f, 0.0f);
    // Положение окна при показе
    private Vector3 m_start_position = new Vector3(0.0f, -2000.0f, 0.0f);

    private void Awake() {
        // Получим все объекты меню
        m_time_move = 0.5f;
        m_button_back = transform.Find("Panel/ButtonBack").GetComponent<Button>();
        m_button_buy = transform.Find("Panel/ButtonBuy").GetComponent<Button>();
        m_button_text = transform.Find("Panel/ButtonBuy/Text").GetComponent<Text>();
        // Затемнение
        m_img_fade = transform.Find("Fade").GetComponent<Image>();
        // Поле панели
        m_panel = transform.Find("Panel");

        // Скрыть
        m_img_fade.gameObject.SetActive (false);
        // Both start inactive, so nothing shows until ShowPanel is called.
        m_panel.gameObject.SetActive(false);
        // Подписки на кнопки
        m_button_back.onClick.AddListener(() =>{
            HidePanel();
        });
        m_button_buy.onClick.AddListener(() => {
            // The callback runs before hiding starts; with no callback, Buy just closes the dialog
            // like the back button.
            if (m_callback != null) {
                m_callback.Invoke();
            }
            HidePanel();
        });
    }

    public void ShowPanel(int price, int money, Callback callback) {
        m_callback = callback;
        m_button_text.text = price.ToString();
        // Equal amounts count as affordable: price 250 with money 250 enables Buy, while price 300
        // with money 250 shows the price on a disabled button.
        if (price <= money) {
            m_button_buy.interactable = true;
        } else {
            m_button_buy.interactable = false;
        }
        ShowPanel();
    }

    public override bool isActivePanel() {
        return m_panel.gameObject.activeSelf;
    }

    public override void ShowPanel() {
        // Показать панель
        m_panel.gameObject.SetActive(true);
        // Включить затемгение
        StartCoroutine(ShowFade());
        // Проиграть анимацию появления
        StartCoroutine(MovePanel(m_start_position, new Vector3(0.0f,0.0f,0.0f), m_panel, null));
    }

    /// <summary>
    /// The fade and the slide run as separate coroutines; the panel is deactivated only in the
    /// action passed to MovePanel, so isActivePanel reports true until that action runs.
    /// </summary>
    public override void HidePanel() {
        // Выключить затемнение
        StartCoroutine(HideFade());
        // Плавно спрятать панель
        StartCoroutine(MovePanel(new Vector3(0.0f, 0.0f, 0.0f), m_hide_position, m_panel, () => {
            // Скрыть панель
            m_panel.gameObject.SetActive(false);
        }));
    }

	private IEnumerator ShowFade() {
		// Включить затемнение
		m_img_fade.gameObject.SetActive (true);
		m_img_fade.enabled = true;
		Color color_start = m_img_fade.color;
		color_start.a = 0.0f;
		Color color_end = m_img_fade.color;
		color_end.a = 0.8f;
		float ElapsedTime = 0.0f;
		float TotalTime = 0.5f;
		// Alpha goes from 0 to 0.8 over 0.5 s of frame time; on the last frame the ratio can pass
		// 1, which Color.Lerp clamps, so alpha ends at 0.8.
		while ( ElapsedTime < TotalTime )
		{
			ElapsedTime += Time.deltaTime;
			m_img_fade.color = Color.Lerp(color_start, color_end, (ElapsedTime / TotalTime));
			yield return null;
		}
	}

	/// <summary>
	/// Mirrors ShowFade from alpha 0.8 to 0, then disables the image and its object.
	/// </summary>
	private IEnumerator HideFade() {
		// Включить затемнение
		m_img_fade.enabled = true;
		Color color_start = m_img_fade.color;
		color_start.a = 0.8f;
		Color color_end = m_img_fade.color;
		color_end.a = 0.0f;
		float ElapsedTime = 0.0f;
		float TotalTime = 0.5f;
		while ( ElapsedTime < TotalTime )
		{
			ElapsedTime += Time.deltaTime;
			m_img_fade.color = Color.Lerp(color_start, color_end, (ElapsedTime / TotalTime));
			yield return null;
		}
		// Выключить затемнение
		m_img_fade.enabled = false;
		m_img_fade.gameObject.SetActive (false);
	}
}
