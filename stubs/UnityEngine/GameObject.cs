// Stand-in for UnityEngine.GameObject: the object tree, components, activation and lookup by name or path.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_components = new List<Component>();
        [NonSerialized] internal bool m_activeSelf = true;
        [NonSerialized] internal bool m_activeCached;   // activeInHierarchy as last dispatched to the scripts
        [NonSerialized] internal bool m_isPrefab;        // part of a loaded prefab asset, not of the scene
        /// <summary>
        /// This is a plain field here, so any string is accepted, whereas Unity throws for a tag
        /// that is not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            m_name = name;
            var t = new Transform { m_gameObject = this };
            m_components.Add(t);
            if (inScene) { Engine.AddToScene(this); Engine.RefreshActive(this); }
        }

        public Transform transform => (Transform)m_components[0];
        public GameObject gameObject => this;
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => !m_destroyed && !m_isPrefab && m_activeSelf && (transform.m_parent == null || transform.m_parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            Engine.RefreshActive(this);
        }

        #region Components
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (!m_isPrefab) Engine.Register(c);
            if (m_activeCached) Engine.Activate(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() => m_components.Where(c => c is T && !c.m_destroyed).Cast<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (var go in Walk(includeInactive))
            {
                var c = go.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (var go in Walk(includeInactive)) list.AddRange(go.GetComponents<T>());
            return list.ToArray();
        }
        /// <summary>
        /// Inactive objects on the way up are searched too, while Unity's default only returns
        /// components on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.m_parent)
            {
                var c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default;
        }

        // this object and its descendants, depth first; inactive ones (and their children) only when asked
        internal IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !m_isPrefab) yield break;
            if (!includeInactive && m_isPrefab && !m_activeSelf) yield break;
            yield return this;
            foreach (var child in transform.m_children.ToArray())
                foreach (var go in child.gameObject.Walk(includeInactive)) yield return go;
        }
        #endregion

        #region Messages
        /// <summary>
        /// When no script has the method, nothing happens here, whereas Unity's default
        /// RequireReceiver option logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            foreach (var c in m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed) Engine.CallMessage(mb, methodName, value);
        }
        #endregion

        #region Find
        /// <summary> Finds an active object by name, or by path ("A/B") from any object named A. </summary>
        public static GameObject Find(string name)
        {
            var parts = name.TrimStart('/').Split('/');
            foreach (var root in Engine.Roots())
                foreach (var go in root.Walk(false))
                    if (go.m_name == parts[parts.Length - 1] && MatchesPath(go, parts, name.StartsWith("/"))) return go;
            return null;
        }

        static bool MatchesPath(GameObject go, string[] parts, bool fromRoot)
        {
            var t = go.transform;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.m_parent)
                if (t == null || t.gameObject.m_name != parts[i]) return false;
            return !fromRoot || t == null;
        }
        #endregion
    }
}
