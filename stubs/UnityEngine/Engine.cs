// Stand-in for the Unity player loop: the host (play/ or a test) resets the world and steps frames of 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        #region Settings
        /// <summary> Folder of the game's Resources (logic data, prefab descriptions). </summary>
        public static string ResourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary> Folder where PlayerPrefs persist; also Application.persistentDataPath. </summary>
        public static string DataPath = System.IO.Path.Combine(AppContext.BaseDirectory, "SaveData");
        /// <summary> Seed of UnityEngine.Random; null for a random one. </summary>
        public static int? Seed;
        public static SystemLanguage Language = SystemLanguage.English;
        /// <summary> Set by Application.Quit. </summary>
        public static bool QuitRequested;
        /// <summary> Errors and exceptions logged since the last Reset. </summary>
        public static readonly List<string> Errors = new List<string>();
        #endregion

        static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly HashSet<Component> s_registered = new HashSet<Component>();
        static readonly Dictionary<Type, List<Component>> s_byType = new Dictionary<Type, List<Component>>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<Object> s_destroy = new List<Object>();
        static readonly List<Action> s_nextFrame = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary> Reset hook of the plug-in stand-ins. </summary>
        internal static event Action OnReset;

        /// <summary> Starts an empty world: no objects, time 0, fresh random seed and prefs from DataPath. </summary>
        public static void Reset()
        {
            foreach (var root in s_roots.ToArray()) DestroyNow(root);
            s_roots.Clear(); s_registered.Clear(); s_byType.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroy.Clear(); s_nextFrame.Clear();
            Errors.Clear();
            Application.OpenedUrls.Clear();
            Resources.Clear();
            QuitRequested = false;
            Time.Reset();
            Random.Reset(Seed);
            PlayerPrefs.Load();
            Input.Reset();
            Physics2D.Reset();
            OnReset?.Invoke();
        }

        /// <summary> Runs frames: physics, Start, Update, Invoke, coroutines, animation, end of frame, destroy. </summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        static void Frame()
        {
            Time.Advance();
            Input.NextFrame();
            Physics2D.Step();
            foreach (var answer in s_nextFrame.ToArray())
            {
                s_nextFrame.Remove(answer);
                try { answer(); } catch (Exception ex) { Debug.LogException(ex); }
            }
            // Start before the first Update (scripts started during this loop are started too)
            for (bool any = true; any;)
            {
                any = false;
                foreach (var mb in Behaviours())
                    if (!mb.m_started && mb.m_enabled && mb.m_onEnabled) { mb.m_started = true; any = true; CallMessage(mb, "Start", null); }
            }
            foreach (var mb in Behaviours())
                if (mb.m_started && mb.m_enabled && mb.m_onEnabled) CallMessage(mb, "Update", null);
            RunInvokes();
            foreach (var co in s_coroutines.ToArray())
                if (!co.m_done && !co.m_endOfFrame && co.Ready()) Advance(co);
            Animator.AdvanceAll();
            foreach (var mb in Behaviours())
                if (mb.m_started && mb.m_enabled && mb.m_onEnabled) CallMessage(mb, "LateUpdate", null);
            foreach (var co in s_coroutines.ToArray())
                if (!co.m_done && co.m_endOfFrame) { co.m_endOfFrame = false; Advance(co); }
            s_coroutines.RemoveAll(c => c.m_done);
            var destroyed = s_destroy.ToArray();
            s_destroy.Clear();
            foreach (var obj in destroyed) DestroyNow(obj);
        }

        /// <summary> A plug-in's answer that arrives on the next frame (a service's callback on the main thread). </summary>
        internal static void NextFrame(Action answer) => s_nextFrame.Add(answer);

        #region Scene registry
        internal static IEnumerable<GameObject> Roots() => s_roots.ToArray();
        /// <summary> The live components of a class (and its subclasses), in the order they came into the scene. </summary>
        internal static Component[] OfType(Type t) => s_byType.TryGetValue(t, out var list) ? list.ToArray() : new Component[0];
        internal static T[] OfType<T>() where T : Component => s_byType.TryGetValue(typeof(T), out var list) ? list.Cast<T>().ToArray() : new T[0];
        static IEnumerable<MonoBehaviour> Behaviours() => OfType<MonoBehaviour>().Where(m => !m.m_destroyed);
        internal static IEnumerable<T> Active<T>() where T : Component =>
            OfType<T>().Where(c => !c.m_destroyed && c.m_gameObject.activeInHierarchy && (!(c is Behaviour b) || b.m_enabled));

        internal static void AddToScene(GameObject go)
        {
            if (go.m_isPrefab) return;
            if (go.transform.m_parent == null && !s_roots.Contains(go)) s_roots.Add(go);
            foreach (var c in go.m_components) Register(c);
            foreach (var child in go.transform.m_children) AddToScene(child.gameObject);
        }
        internal static void RemoveRoot(GameObject go) => s_roots.Remove(go);
        internal static void Register(Component c)
        {
            if (!s_registered.Add(c)) return;
            for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
            {
                if (!s_byType.TryGetValue(t, out var list)) s_byType[t] = list = new List<Component>();
                list.Add(c);
            }
        }

        static void Unregister(Component c)
        {
            if (!s_registered.Remove(c)) return;
            for (var t = c.GetType(); t != typeof(Object); t = t.BaseType) s_byType[t].Remove(c);
        }
        #endregion

        #region Activation
        /// <summary> Dispatches Awake/OnEnable or OnDisable after the object's activeInHierarchy may have changed. </summary>
        internal static void RefreshActive(GameObject go)
        {
            bool now = go.activeInHierarchy;
            if (now == go.m_activeCached) return;
            go.m_activeCached = now;
            foreach (var c in go.m_components.ToArray())
            {
                if (c.m_destroyed || go.m_activeCached != now) continue;
                if (now) Activate(c); else Deactivate(c);
            }
            foreach (var child in go.transform.m_children.ToArray()) RefreshActive(child.gameObject);
        }

        internal static void Activate(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (!mb.m_awoken) { mb.m_awoken = true; CallMessage(mb, "Awake", null); }
                if (mb.m_enabled && !mb.m_onEnabled && mb.m_gameObject.m_activeCached && !mb.m_destroyed) { mb.m_onEnabled = true; CallMessage(mb, "OnEnable", null); }
            }
            else if (c is Animator a) a.PlayDefault();   // an Animator starts in its default state
        }

        static void Deactivate(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                if (mb.m_onEnabled) { mb.m_onEnabled = false; CallMessage(mb, "OnDisable", null); }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.m_gameObject.m_activeCached) return;
            if (mb.m_enabled) Activate(mb);
            else if (mb.m_onEnabled) { mb.m_onEnabled = false; CallMessage(mb, "OnDisable", null); }
        }
        #endregion

        #region Destroy
        internal static void QueueDestroy(Object obj) => s_destroy.Add(obj);

        /// <summary>
        /// Destroying a Transform here destroys its whole GameObject, whereas Unity refuses to
        /// destroy a Transform component, logs an error and keeps the object.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.m_components.ToArray()) DestroyComponent(c);
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
                s_roots.Remove(go);
                go.m_destroyed = true;
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.m_gameObject.m_components.Remove(c); }
            else obj.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_gameObject.m_activeCached) Deactivate(c);
            if (c is MonoBehaviour mb && mb.m_awoken) CallMessage(mb, "OnDestroy", null);
            s_invokes.RemoveAll(i => i.owner == c);
            Unregister(c);
            c.m_destroyed = true;
        }
        #endregion

        #region Messages
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return s_methods[(type, name)] = m;
        }

        /// <summary> Calls a script's message method by name, as Unity does; an exception is logged and the frame goes on. </summary>
        internal static void CallMessage(MonoBehaviour mb, string name, object arg)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            try
            {
                var ps = m.GetParameters();
                if (ps.Length > 0 && arg is string str && ps[0].ParameterType != typeof(string) && ps[0].ParameterType != typeof(object))
                    arg = ps[0].ParameterType.IsEnum ? Enum.Parse(ps[0].ParameterType, str) : Convert.ChangeType(str, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
                var result = m.Invoke(mb, ps.Length == 0 ? null : new[] { ps.Length == 1 ? arg : null });
                if (result is IEnumerator e && mb.m_gameObject.activeInHierarchy) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        /// <summary> Sends an engine message (OnApplicationPause, OnApplicationQuit, ...) to every active script. </summary>
        public static void Broadcast(string name, object arg = null)
        {
            foreach (var mb in Active<MonoBehaviour>()) CallMessage(mb, name, arg);
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_owner = owner };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in s_coroutines) if (co.m_owner == owner) co.m_done = true;
        }

        static void Advance(Coroutine co)
        {
            co.Clear();
            while (!co.m_done)
            {
                var top = co.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.m_done = true; return; }
                if (!moved)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) co.m_done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested: co.m_stack.Push(nested); continue;
                    case Coroutine other: if (other.m_done) continue; co.m_waitFor = other; return;
                    case WaitForSeconds w: co.m_resumeTime = Time.timeAsDouble + w.m_seconds - 1e-9; return;
                    case WaitForEndOfFrame _: co.m_endOfFrame = true; return;
                    default: co.m_resumeFrame = Time.frameCount + 1; return;
                }
            }
        }
        #endregion

        #region Invoke
        class Invocation { public MonoBehaviour owner; public string name; public double time; public float rate; }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate) =>
            s_invokes.Add(new Invocation { owner = owner, name = name, time = Time.timeAsDouble + time - 1e-9, rate = rate });
        internal static void CancelInvoke(MonoBehaviour owner, string name) => s_invokes.RemoveAll(i => i.owner == owner && i.name == name);
        internal static bool IsInvoking(MonoBehaviour owner, string name) => s_invokes.Any(i => i.owner == owner && i.name == name);

        static void RunInvokes()
        {
            foreach (var i in s_invokes.ToArray())
            {
                if (i.time > Time.timeAsDouble || !s_invokes.Contains(i)) continue;
                if (i.rate < 0) s_invokes.Remove(i); else i.time += Math.Max(i.rate, FrameTime);
                CallMessage(i.owner, i.name, null);
            }
        }
        #endregion
    }
}
