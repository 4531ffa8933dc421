/*
 * Plays a looping engine sound whose pitch follows the tank's speed. Awake reads the SOUND_ON
 * preference, loads the clip from Resources and adds an AudioSource. Update then maps the
 * Rigidbody2D speed to pitch.
 */
using UnityEngine;

public class TankEngineSound : MonoBehaviour {
	
	private AudioSource m_sound;
	private Rigidbody2D m_rb2d;
	
	private float m_current_speed;
	private float m_pitch;
	
    private bool m_is_sound_on = true;
	
	// Use this for initialization
	private void Awake () {
		m_rb2d = transform.GetComponent<Rigidbody2D>();
        // A stored 0 mutes the sound; a missing key leaves it on.
        if ((PlayerPrefs.HasKey("SOUND_ON")) && (PlayerPrefs.GetInt("SOUND_ON") == 0))
        {
            m_is_sound_on = false;
        }


        string sound_name = "GameSounds/Sounds/" + "TankEngine";
        AudioClip clip = Resources.Load<AudioClip>(sound_name);
        // Without the clip no AudioSource is added, and every later method skips its work.
        if (clip == null)
        {
            m_is_sound_on = false;
            return;
        }

        m_sound = this.gameObject.AddComponent<AudioSource>();
        m_sound.playOnAwake = false;
        m_sound.loop = true;
        if (m_is_sound_on)
        {
            m_sound.volume = 0.4f;
        }
        else
        {
            m_sound.volume = 0f;
        }
        m_sound.clip = clip;
    }
	
	private void Start()
    {
        if (m_is_sound_on && m_sound != null)
        {
            m_sound.volume = 0.4f;
            m_sound.Play();
        }
    }

    private void OnEnable()
    {
        if (m_is_sound_on && m_sound != null)
        {
            m_sound.volume = 0.4f;
            m_sound.Play();
        }
    }

    private void OnDisable()
    {
        // Disabling only silences the source without stopping it. OnEnable restores the volume and
        // restarts playback.
        if (m_is_sound_on && m_sound != null)
        {
            m_sound.volume = 0f;
        }
    }

    // Update is called once per frame
    private void Update ()
    {
        if (m_is_sound_on && m_sound != null)
        {
            m_current_speed = m_rb2d.velocity.magnitude;
            if (m_current_speed > 2.1f)
            {
                m_current_speed = 2.1f;
            }
            // Speed is capped at 2.1, so pitch runs from 0.5 at rest to 1.04 at the cap. At a
            // speed of 1.05 the pitch is 0.77.
            m_pitch = 0.54f * m_current_speed / 2.1f + 0.5f;
            m_sound.pitch = m_pitch;
        }
    }
}
