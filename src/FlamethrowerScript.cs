/*
 * Drives the ParticleSystem on its object: Awake caches and stops it, SetPlayFire plays or stops
 * it, and disabling the component stops it.
 */
using UnityEngine;

public class FlamethrowerScript : MonoBehaviour
{
    private ParticleSystem m_particle;

    public void SetPlayFire(bool is_looping)
    {
        if (is_looping)
        {
            m_particle.Play();
        }
        else
        {
            m_particle.Stop();
        }
    }

    public bool is_playning()
    {
        return m_particle.isPlaying;
    }

    private void Awake()
    {
        m_particle = GetComponent<ParticleSystem>();
        
        m_particle.Stop();
    }

    private void OnDisable()
    {
        m_particle.Stop();
    }

    
}
