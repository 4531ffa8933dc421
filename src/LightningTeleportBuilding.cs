/*
 * After a 5-second delay on each enable, the component loops forever over the child Animators.
 * Each one has a 20% chance per pass to play lightning_3, with 0.2 s between animators and 1 s
 * between passes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LightningTeleportBuilding : MonoBehaviour 
{
    Animator[] m_animators;
    
    void Start()
    {
        // Start runs after the first OnEnable, and the coroutine's 5-second wait gives Start time
        // to fill this array.
        m_animators = transform.GetComponentsInChildren<Animator>();
        Debug.Log("m_animators.Length = " + m_animators.Length);
    }

    void OnEnable()
    {
        StopAllCoroutines();
        // Starting the coroutine by name lets StopAllCoroutines or a named StopCoroutine end it.
        StartCoroutine("update_animation");
    }

    IEnumerator update_animation()
    {
        yield return new WaitForSeconds(5f);
        while (true)
        {
            foreach (Animator anim in m_animators)
            {
                if (Random.value < 0.2)
                {
                    anim.Play("lightning_3");
                }
                yield return new WaitForSeconds(0.2f);
            }

            yield return new WaitForSeconds(1f);
        }
    }
}
