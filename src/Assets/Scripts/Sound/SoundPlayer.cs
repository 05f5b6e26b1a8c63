/*
 * Wraps the AudioSource on the same object for pooled playback. It counts as reusable once the
 * source stops playing, so a looping clip keeps its player until Stop.
 */
using UnityEngine;

using PelbeLor.Library;

public class SoundPlayer : MonoBehaviour, IObjectPool
{
    private AudioSource m_audioSource;

    void Awake()
    {
        m_audioSource = GetComponent<AudioSource>();
    }
    
    public void Play(AudioClip clip, bool isLoop = false)
    {
        m_audioSource.clip = clip;
        m_audioSource.loop = isLoop;
        m_audioSource.Play();
    }

    public void Stop()
    {
        m_audioSource.Stop();
    }

    public void Resume()
    {
        m_audioSource.Play();
    }

    public bool isReusable()
    {
        return !IsPlaying();
    }

    public bool IsPlaying()
    {
        return m_audioSource.isPlaying;
    }

    public void SetPitch(float pitch)
    {
        // Skips the assignment when the pitch is already set.
        if(m_audioSource.pitch == pitch)
        {
            return;
        }

        m_audioSource.pitch = pitch;
    }

    public AudioClip GetCurrentClip()
    {
        return m_audioSource.clip;
    }
}
