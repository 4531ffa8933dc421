using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ConcreteEffectIcon : MonoBehaviour {
    public Image m_image;
    // màu xanh biểu hiện thời gian hiệu ứng quét
    Image m_green_image;
    // thời gian lặp
    const float TIME_ITER = 0.2f;
    // thời gian dạo động
    float m_curr_time;
    // size dao động
    const float SIZE_GREEN = -30f;
    // tên hiệu ứng của icon
    public string m_name_effect = string.Empty;

    // biến nhiêu lâu thì ẩn
    float m_max_time_hide = 1f;

	void Start () {
        m_image = GetComponent<Image>();
        m_green_image = transform.Find("Green").GetComponent<Image>();
        m_green_image.enabled = false;
	}

    // bắt đầu ẩn icon
    public void start_hide_icon(float time) {
        m_max_time_hide = time;
        StopCoroutine("Hide");
        StopCoroutine("HideIcon");
        StartCoroutine("Hide");
    }

    // clear tên hiệu ứng và hiệu ứng màu xanh
    public void clear_all() {
        m_name_effect = string.Empty;
        m_curr_time = m_max_time_hide;
        if (m_green_image != null) {
            m_green_image.enabled = false;
        }
    }

    // hiệu ứng ẩn
    IEnumerator Hide() {
        m_curr_time = 0f;
        Color c = m_image.color;
        c.a = 1f;
        m_image.color = c;
        m_green_image.enabled = true;
        m_green_image.rectTransform.offsetMax = new Vector2(m_green_image.rectTransform.offsetMax.x, 0);
        float curr_green_size = 0;
        while (true) {
            if (m_curr_time >= m_max_time_hide) {
                StartCoroutine("HideIcon");
                yield break;
            }
            m_curr_time += TIME_ITER;
            curr_green_size = m_curr_time * SIZE_GREEN / m_max_time_hide;
            m_green_image.rectTransform.offsetMax = new Vector2(
                m_green_image.rectTransform.offsetMax.x, curr_green_size
                );
            yield return new WaitForSeconds(TIME_ITER);
        }
    }

    // hiệu ứng mờ dần icon
    IEnumerator HideIcon() {
        float time = 0f;
        Color c = m_image.color;
        c.a = 1f;
        m_image.color = c;
        while (true) {
            c.a = 1f - time / 1f;
            m_image.color = c;
            
            if (time >= 1f) {
                c.a = 0f;
                m_image.color = c;
                yield break;
            }
            time += TIME_ITER;
            yield return new WaitForSeconds(TIME_ITER);
        }
    }
}
