/*
 * Shows the enemy HP bar on each EHP message and fades it out again. The fill follows current over
 * max HP, and each change restarts a fade that makes both images fully opaque and then clears
 * them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EnemyHpBar : MonoBehaviour {

    Image m_hp_bar, m_shell_hp_bar;
    const float TIME_ITER = 0.2f;
    float m_max_time_hide = 5f;

    void Awake() {
        m_hp_bar = transform.Find("ImageEnemyHpBar").GetComponent<Image>();
        m_shell_hp_bar = GetComponent<Image>();

        Color c = m_hp_bar.color;
        c.a = 0f;
        m_hp_bar.color = c;
        // The shell receives the bar's own color with zero alpha, so both start hidden.
        m_shell_hp_bar.color = c;
    }

    void OnEnable() {
        Messenger<float, float>.AddListener("EHP", HpChanged);
    }

    void OnDisable() {
        Messenger<float, float>.RemoveListener("EHP", HpChanged);
    }



    public void HpChanged(float curr_hp, float max_hp)
    {
        if (curr_hp < 0)
        {
            curr_hp = 0;
        }
        // Negative HP is clamped to zero first; for example 30 of 120 fills a quarter.
        m_hp_bar.fillAmount = curr_hp / max_hp;

        StopAllCoroutines();
        StartCoroutine(HideIcon());
    }

    // hiệu ứng mờ dần icon
    IEnumerator HideIcon() {
        float time = 0f;
        Color c = m_hp_bar.color;
        c.a = 1f;
        m_hp_bar.color = c;
        m_shell_hp_bar.color = c;
        while (true) {
            // Alpha drops by about 0.04 per 0.2 s step and reaches zero near five seconds.
            c.a = 1f - time / m_max_time_hide;
            m_hp_bar.color = c;
            m_shell_hp_bar.color = c;

            if (time >= m_max_time_hide) {
                c.a = 0f;
                m_hp_bar.color = c;
                m_shell_hp_bar.color = c;
                yield break;
            }
            time += TIME_ITER;
            yield return new WaitForSeconds(TIME_ITER);
        }
    }
}
