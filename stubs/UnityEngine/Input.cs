// Stand-in for Unity's Input: one finger (also seen as the mouse) and the Android back key, fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public enum KeyCode { None = 0, Escape = 27, Menu = 319 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    public static class Input
    {
        static Touch s_touch;
        static bool s_down;                 // the finger is on the screen this frame
        static Vector2? s_pendingPos;       // where the host put the finger for the next frame
        static bool s_pendingDown, s_pendingUp;
        static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_pendingKeys = new HashSet<KeyCode>();

        internal static void Reset() { s_touch = default; s_down = s_pendingDown = s_pendingUp = false; s_pendingPos = null; s_keys.Clear(); s_pendingKeys.Clear(); }

        #region Host
        /// <summary> The finger touches the screen at a pixel position (origin bottom left). </summary>
        public static void HostTouch(Vector2 position) { s_pendingDown = true; s_pendingPos = position; }
        public static void HostMove(Vector2 position) { s_pendingPos = position; }
        public static void HostRelease() { s_pendingUp = true; }
        public static void HostKey(KeyCode key) { s_pendingKeys.Add(key); }
        #endregion

        internal static void NextFrame()
        {
            s_keys.Clear(); s_keys.UnionWith(s_pendingKeys); s_pendingKeys.Clear();
            if (s_touch.phase == TouchPhase.Ended && s_down) s_down = false;
            if (s_pendingDown)
            {
                s_down = true;
                s_touch = new Touch { position = s_pendingPos.Value, phase = TouchPhase.Began, tapCount = 1 };
            }
            else if (s_pendingUp && s_down) { s_touch.phase = TouchPhase.Ended; s_touch.deltaPosition = Vector2.zero; }
            else if (s_down)
            {
                var pos = s_pendingPos ?? s_touch.position;
                s_touch.deltaPosition = pos - s_touch.position;
                s_touch.position = pos;
                s_touch.phase = s_touch.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
            }
            s_pendingDown = s_pendingUp = false; s_pendingPos = null;
        }

        public static int touchCount => s_down ? 1 : 0;
        /// <summary>
        /// The index is ignored and the stored touch comes back even with no finger down, whereas
        /// Unity throws for an index outside touchCount.
        /// </summary>
        public static Touch GetTouch(int index) => s_touch;
        public static Vector3 mousePosition => s_touch.position;
        public static bool GetMouseButton(int button) => button == 0 && s_down && s_touch.phase != TouchPhase.Ended;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_down && s_touch.phase == TouchPhase.Began;
        public static bool GetKeyDown(KeyCode key) => s_keys.Contains(key);
    }
}
