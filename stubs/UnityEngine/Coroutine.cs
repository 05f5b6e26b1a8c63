// Stand-in for Unity's coroutine types, Time and Debug.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done, m_endOfFrame;
        internal double m_resumeTime = double.MaxValue;
        internal int m_resumeFrame = int.MaxValue;
        internal Coroutine m_waitFor;

        internal void Clear()
        {
            m_resumeTime = double.MaxValue; m_resumeFrame = int.MaxValue; m_waitFor = null; m_endOfFrame = false;
        }

        internal bool Ready() =>
            (m_waitFor != null && m_waitFor.m_done) || Time.timeAsDouble >= m_resumeTime ||
            Time.frameCount >= m_resumeFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public static class Time
    {
        static double s_time, s_unscaled;
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float time => (float)s_time;
        public static double timeAsDouble => s_time;
        public static float unscaledTime => (float)s_unscaled;
        public static int frameCount { get; private set; }

        internal static void Reset() { s_time = s_unscaled = 0; timeScale = 1f; deltaTime = 0; frameCount = 0; }
        internal static void Advance()
        {
            frameCount++;
            deltaTime = Engine.FrameTime * timeScale;
            s_time += deltaTime;
            s_unscaled += Engine.FrameTime;
        }
    }

    public static class Debug
    {
        /// <summary> Where log lines go (the host may silence or redirect them). </summary>
        public static Action<string> Output = s => { };

        /// <summary>
        /// Output drops every line by default, unlike Unity, which writes log calls to its console
        /// and log file; a host has to assign Output to see them.
        /// </summary>
        public static void Log(object message) => Output(message?.ToString());
        public static void LogWarning(object message) => Output("Warning: " + message);
        public static void LogError(object message) { Engine.Errors.Add(message?.ToString()); Output("Error: " + message); }
        public static void LogException(Exception ex) { Engine.Errors.Add(ex.ToString()); Output("Exception: " + ex); }
    }
}
