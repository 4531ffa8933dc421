/*
 * Fades a pooled track mark to transparent over TimeLeft seconds, then returns it to SimplePool.
 */
using UnityEngine;

public class Trails : MonoBehaviour {

    private SpriteRenderer m_sprite_renderer;
    private Color m_color;

    public float TimeLeft = 5f;

    private void OnEnable()
    {
        // Reused pool objects need their alpha reset to 1. Awake runs first and sets the renderer.
        m_color = m_sprite_renderer.material.color;
        m_color.a = 1f;

        m_sprite_renderer.material.color = m_color;
    }

    private void Awake()
    {
        m_sprite_renderer = transform.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update ()
    {
        m_color = this.m_sprite_renderer.material.color;

        if (m_color.a > 0)
        {
            // Alpha drops by 1/TimeLeft per second, so a TimeLeft of 5 gives 0.2 per second.
            m_color.a = m_color.a - (1/TimeLeft)*Time.deltaTime;
            m_sprite_renderer.material.color = m_color;
        }else{
			SimplePool.Despawn(this.gameObject);
		}
    }
}
