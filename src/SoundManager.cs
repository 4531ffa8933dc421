using System.Collections;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public float fadeSpeed = 1f;

    private AudioSource m_sound;
    private AudioSource m_music;
    private string m_music_name;
    private float m_music_volume = 1f;

    void Awake()
    {
        m_sound = gameObject.AddComponent<AudioSource>();
        m_music = gameObject.AddComponent<AudioSource>();
    }

    public void PlaySound(string name, float volume)
    {
        AudioClip clip = Resources.Load<AudioClip>("GameSounds/Sounds/" + name);
        if (clip != null)
            m_sound.PlayOneShot(clip, volume);
    }

    public void PlayMusic(string name, bool loop)
    {
        if (name == m_music_name && m_music.isPlaying)
            return;
        AudioClip clip = Resources.Load<AudioClip>("GameSounds/Music/" + name);
        if (clip == null)
            return;
        m_music_name = name;
        StopAllCoroutines();
        StartCoroutine(change_music(clip, loop));
    }

    public void SoundVolume(float volume)
    {
        m_sound.volume = volume;
    }

    public void MusicVolume(float volume)
    {
        m_music_volume = volume;
        m_music.volume = volume;
    }

    IEnumerator change_music(AudioClip clip, bool loop)
    {
        while (m_music.isPlaying && m_music.volume > 0f)
        {
            m_music.volume -= fadeSpeed * Time.unscaledDeltaTime;
            yield return null;
        }
        m_music.clip = clip;
        m_music.loop = loop;
        m_music.volume = 0f;
        m_music.Play();
        while (m_music.volume < m_music_volume)
        {
            m_music.volume += fadeSpeed * Time.unscaledDeltaTime;
            yield return null;
        }
        m_music.volume = m_music_volume;
    }
}
