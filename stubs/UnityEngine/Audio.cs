// Stand-in for Unity's audio: an AudioSource holds its state; a placeholder clip lasts 1 s. Nothing is heard.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        [NonSerialized] internal float m_length = 1f;
        public float length => m_length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        [NonSerialized] bool m_playing;
        [NonSerialized] float m_startTime;

        public bool isPlaying => m_playing && (loop || clip == null || Time.unscaledTime - m_startTime < clip.length / Math.Max(Math.Abs(pitch), 0.01f));
        public void Play() { m_playing = true; m_startTime = Time.unscaledTime; }
        public void Stop() => m_playing = false;
        public void Pause() => m_playing = false;
    }
}
