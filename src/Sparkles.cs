/*
 * Occasional sparkle on a child sprite. After a random wait between m_min and m_max seconds, it
 * moves to a random spot near its parent and plays the sparkles animation, repeating forever.
 * Enabling resets the animator to empty and restarts the loop.
 */
using UnityEngine;
using System.Collections;

public class Sparkles : MonoBehaviour
{
    public float m_min = 2f;
    public float m_max = 30f;
    
    private SpriteRenderer m_sprite_render;
    private Animator m_animator;
    private Vector3 m_position;

    void Awake()
    {
        m_animator = GetComponent<Animator>();
        m_sprite_render = GetComponent<SpriteRenderer>();
        StartCoroutine("PlayAnim");
    }

    void OnEnable()
    {
        m_animator.Play("empty");
        // Stopping before starting keeps only one loop running, including the one Awake has just
        // started.
        StopCoroutine("PlayAnim");
        StartCoroutine("PlayAnim");
    }

    void OnDisable()
    {
        StopCoroutine("PlayAnim");
    }

    private IEnumerator PlayAnim()
    {
        //ожидание
        yield return new WaitForSeconds(Random.Range(m_min, m_max));
        while (true)
        {
            //recalc position
            m_position = Random.insideUnitCircle / 10;
            transform.position = (transform.parent.position + m_position);
            m_animator.Play("sparkles");
            //ожидание
            yield return new WaitForSeconds(Random.Range(m_min, m_max));
        }
    }

}
