// Stand-in for UnityEngine.Object: names, destroyed objects that compare equal to null, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal string m_name = "";
        [NonSerialized] internal bool m_destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        internal bool IsAlive => !m_destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.m_destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.m_destroyed, bn = ReferenceEquals(b, null) || b.m_destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : (o == null && m_destroyed);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// The short type name is used, giving "Player (GameObject)", whereas Unity prints the type
        /// with its namespace, as in "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => $"{name} ({GetType().Name})";

        #region Instantiate / Destroy
        public static T Instantiate<T>(T original) where T : Object => (T)ObjectCopier.Instantiate(original);
        public static Object Instantiate(Object original) => ObjectCopier.Instantiate(original);

        /// <summary> Destroyed at the end of the frame. </summary>
        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null)) Engine.QueueDestroy(obj);
        }
        /// <summary>
        /// This does nothing here, and Engine.Reset destroys every root anyway, whereas in Unity
        /// the object survives the loading of a new scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object
        {
            var all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }
        /// <summary>
        /// For a T that is not a Component, such as GameObject, only components are searched here,
        /// so the result is empty, whereas Unity also finds active GameObjects and other loaded
        /// objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OfType<T>(System.Linq.Enumerable.Where(
                Engine.OfType(typeof(Component).IsAssignableFrom(typeof(T)) ? typeof(T) : typeof(Component)), c => c.gameObject.activeInHierarchy)));
        #endregion
    }

    /// <summary> Deep copy of objects with their components and serialized field values (Instantiate). </summary>
    internal static class ObjectCopier
    {
        public static Object Instantiate(Object original)
        {
            if (ReferenceEquals(original, null) || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return CloneRoot(go, out _);
            if (original is Component c)
            {
                CloneRoot(c.gameObject, out var map);
                return (Object)map[c];
            }
            var copy = (Object)CopyPlain(original, new Dictionary<object, object>(), 0, true);
            copy.m_name = original.m_name + "(Clone)";
            return copy;
        }

        static GameObject CloneRoot(GameObject src, out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var dst = CloneTree(src, map, pairs);
            dst.m_name = src.m_name + "(Clone)";
            foreach (var (s, d) in pairs) CopyFields(s, d, map);
            Transform st = src.transform, dt = dst.transform;
            if (!src.m_isPrefab && st.parent != null)
            {
                dt.m_localPosition = st.position; dt.m_localRotation = st.rotation; dt.m_localScale = st.lossyScale;
            }
            Engine.AddToScene(dst);
            Engine.RefreshActive(dst);
            return dst;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.m_name, false);
            go.m_activeSelf = src.m_activeSelf;
            go.tag = src.tag;
            map[src] = go;
            Transform st = src.transform, dt = go.transform;
            if (st.GetType() != typeof(Transform)) { dt = PrefabLoader.UseTransform(go, st.GetType()); pairs.Add((st, dt)); }
            map[st] = dt;
            dt.m_localPosition = st.m_localPosition; dt.m_localRotation = st.m_localRotation; dt.m_localScale = st.m_localScale;
            foreach (var c in src.m_components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_gameObject = go;
                go.m_components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in st.m_children)
            {
                var cc = CloneTree(child.gameObject, map, pairs);
                cc.transform.m_parent = dt;
                dt.m_children.Add(cc.transform);
            }
            return go;
        }

        static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engine && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (!engine && !Serializable(f.FieldType, 0)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, 0, engine));
                }
            }
        }

        internal static bool Serializable(Type t, int depth)
        {
            if (depth > 4) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType(), depth + 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0], depth + 1);
            if (IsEngineType(t) && t.IsValueType) return true;
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType && !t.IsInterface && !t.IsAbstract;
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth, bool engine)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1, engine), i);
                return na;
            }
            if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in l) nl.Add(CopyValue(e, map, depth + 1, engine));
                return nl;
            }
            if (t.IsValueType || depth > 6) return v;
            if (engine && !t.IsSerializable) return v;
            return CopyPlain(v, map, depth + 1, engine);
        }

        static object CopyPlain(object v, Dictionary<object, object> map, int depth, bool engine)
        {
            var t = v.GetType();
            var n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(n, CopyValue(f.GetValue(v), map, depth, engine));
            return n;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
