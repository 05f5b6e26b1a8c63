// Stand-in for Unity's Animator: states are clips with a length and events; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;
        public bool isLooping;
        /// <summary> The state that follows when the clip ends (the controller's exit transition), or null. </summary>
        [NonSerialized] internal string m_next;
        [NonSerialized] internal List<(float time, string method, string arg)> m_events = new List<(float, string, string)>();
    }

    public class RuntimeAnimatorController : Object
    {
        [NonSerialized] internal AnimationClip[] m_clips = new AnimationClip[0];
        public AnimationClip[] animationClips => m_clips;
    }

    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public struct AnimatorStateInfo
    {
        internal string m_name;
        internal float m_length, m_time;
        public bool IsName(string name) => name == m_name || name == "Base Layer." + m_name;
        public float length => m_length;
        public float normalizedTime => m_length <= 0 ? 1 : m_time / m_length;
    }

    /// <summary>
    /// Plays one state at a time. A state is a clip of the controller; a state it does not list lasts 1 s and
    /// has no events. Events call the named method on the scripts of the animator's object when the clip passes
    /// their time. The first clip plays when the object becomes active (the default state).
    /// </summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public AnimatorUpdateMode updateMode;
        [NonSerialized] AnimationClip m_clip;
        [NonSerialized] string m_state;
        [NonSerialized] float m_time, m_eventTime;
        const float Eps = 1e-5f;

        internal static void AdvanceAll() { foreach (var a in Engine.Active<Animator>()) a.Advance(); }

        public void Play(string stateName)
        {
            m_state = stateName;
            m_clip = runtimeAnimatorController?.m_clips.FirstOrDefault(c => c.name == stateName);
            m_time = 0;
            m_eventTime = -2 * Eps;
        }

        public void Rebind() => PlayDefault();

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { m_name = m_state, m_length = Length, m_time = m_time };

        float Length => m_clip != null ? m_clip.length : 1f;

        internal void PlayDefault()
        {
            var first = runtimeAnimatorController?.m_clips.FirstOrDefault();
            if (first != null) Play(first.name); else { m_state = null; m_clip = null; }
        }


        void Advance()
        {
            if (m_state == null) return;
            float dt = (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            var clip = m_clip;
            float end = m_time + dt;
            if (clip != null && clip.isLooping && clip.length > 0 && end >= clip.length)
            {
                Fire(clip, m_eventTime, clip.length);
                if (m_clip != clip) return;
                end -= clip.length;
                m_eventTime = -2 * Eps;
            }
            m_time = end;
            if (clip != null) Fire(clip, m_eventTime, end);
            if (m_clip == clip) m_eventTime = end;
            if (m_clip == clip && clip?.m_next != null && m_time >= clip.length && !m_destroyed) Play(clip.m_next);
        }

        void Fire(AnimationClip clip, float from, float to)
        {
            foreach (var ev in clip.m_events.ToArray())
            {
                // an event at t fires in the frame whose time passes t (times compared a little early, against rounding)
                if (ev.time - Eps <= from || ev.time - Eps > to) continue;
                if (ev.method[0] == '=')
                {
                    // an animated property: the object at the path (relative to the animator) turns active or inactive
                    var target = ev.method == "=." ? transform : transform.Find(ev.method.Substring(1));
                    target?.gameObject.SetActive(ev.arg == "true");
                    continue;
                }
                bool received = false;
                foreach (var mb in gameObject.GetComponents<MonoBehaviour>())
                    if (Engine.FindMethod(mb.GetType(), ev.method) != null) { received = true; Engine.CallMessage(mb, ev.method, ev.arg); }
                if (!received) Debug.LogError($"AnimationEvent '{ev.method}' on '{name}' has no receiver");
                if (m_clip != clip || m_destroyed || !gameObject.activeInHierarchy) return;
            }
        }
    }
}
