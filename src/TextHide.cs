/*
 * Makes a floating label drift up by m_distance along its up axis and despawns it once it is
 * within 0.1 units of the target.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextHide : MonoBehaviour {

    private bool m_is_hide = false;
    private Vector3 m_target_pos;

    float m_distance = 1; // метр
    float m_move_speed = 2; // в сек

	
    void OnEnable()
    {
        Hide();
    }

    void OnDisable()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (m_is_hide)
        {
            // Each frame covers m_move_speed times deltaTime of the remaining gap, so the motion
            // eases out; at 60 fps that is about 3.3% per frame.
            Vector3 pos = Vector3.Lerp(transform.position, m_target_pos, m_move_speed * Time.deltaTime);
            transform.position = pos;

            if (Vector3.Distance(transform.position, m_target_pos) < 0.1)
            {
                destroy_object();
            }
        }
    }

    public void Hide() {
        m_is_hide = true;
        m_target_pos = transform.position + transform.up * m_distance;
    }

    void destroy_object()
    {
        m_is_hide = false;
        SimplePool.Despawn(this.gameObject);
    }


}
