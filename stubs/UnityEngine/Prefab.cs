// Stand-in for Unity's prefab assets: builds a GameObject tree from a prefab description (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// A description is one line per object: "path: Component Component(field=value ...) ...", the path relative
    /// to the prefab root ("." is the root), parents implied. "inactive" among the components makes the object
    /// inactive. Values: numbers, true/false, "text", words (strings, enum members, asset names), (x,y[,z[,w]]),
    /// #RRGGBB[AA], [a, b, c], Name*N (N blank assets), @path (an object of this prefab or the field's component
    /// on it), a prefab path for a GameObject field, {field=value ...} for a plain serializable object.
    /// An Animator lists its clips: Animator(name length [loop] [@time Method[(arg)]]..., name length ...);
    /// ">state" after a clip's length goes on to that state when the clip ends (an exit transition);
    /// "@time path.active=false" animates an object's active state instead (path relative to the animator, "." itself);
    /// a leading "unscaled;" runs it on unscaled time.
    /// </summary>
    internal static class PrefabLoader
    {
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
        static readonly string[] s_engineNamespaces = { "UnityEngine", "UnityEngine.UI", "" };

        public static GameObject Load(string path)
        {
            var file = Path.Combine(Engine.ResourcesPath, path + ".prefab");
            if (!File.Exists(file)) return null;
            var root = new GameObject(Path.GetFileName(path), false) { m_isPrefab = true };
            var objects = new Dictionary<string, GameObject> { ["."] = root };
            var pending = new List<(Component c, string args, string where)>();
            int lineNo = 0;
            foreach (var raw in File.ReadAllLines(file))
            {
                lineNo++;
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int colon = line.IndexOf(':');
                if (colon < 0) throw new FormatException($"{file}:{lineNo}: missing ':'");
                var go = Object(objects, line.Substring(0, colon).Trim());
                foreach (var token in Split(line.Substring(colon + 1), ' '))
                {
                    if (token == "inactive") { go.m_activeSelf = false; continue; }
                    int paren = token.IndexOf('(');
                    var typeName = paren < 0 ? token : token.Substring(0, paren);
                    var args = paren < 0 ? "" : token.Substring(paren + 1, token.Length - paren - 2);
                    var type = FindType(typeName) ?? throw new FormatException($"{file}:{lineNo}: unknown component {typeName}");
                    Component c;
                    // A line naming a type the object already has, with exactly that type, reuses
                    // that component, so several lines can set fields on one component. Unity's
                    // AddComponent instead adds a further component whenever the type allows
                    // several.
                    if (typeof(Transform).IsAssignableFrom(type)) c = UseTransform(go, type);
                    else c = go.GetComponent(type) != null && go.GetComponent(type).GetType() == type ? go.GetComponent(type) : go.AddComponent(type);
                    pending.Add((c, args, $"{file}:{lineNo}"));
                }
            }
            // values are set once every object exists, so that @path can point anywhere in the prefab
            foreach (var (c, args, where) in pending)
            {
                try
                {
                    if (c is Animator a) SetAnimator(a, args, path);
                    else foreach (var pair in Split(args, ' ')) SetMember(c, pair, objects);
                }
                catch (Exception ex) when (!(ex is FormatException)) { throw new FormatException($"{where}: {ex.Message}", ex); }
            }
            return root;
        }

        static GameObject Object(Dictionary<string, GameObject> objects, string path)
        {
            if (path == "" || path == ".") return objects["."];
            if (objects.TryGetValue(path, out var go)) return go;
            int slash = path.LastIndexOf('/');
            var parent = slash < 0 ? objects["."] : Object(objects, path.Substring(0, slash));
            go = new GameObject(path.Substring(slash + 1), false) { m_isPrefab = true };
            go.transform.m_parent = parent.transform;
            parent.transform.m_children.Add(go.transform);
            return objects[path] = go;
        }

        /// <summary> Replaces the object's Transform with a RectTransform (UI objects). </summary>
        internal static Transform UseTransform(GameObject go, Type type)
        {
            var old = go.transform;
            if (old.GetType() == type) return old;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.m_gameObject = go; t.m_parent = old.m_parent;
            t.m_localPosition = old.m_localPosition; t.m_localRotation = old.m_localRotation; t.m_localScale = old.m_localScale;
            t.m_children.AddRange(old.m_children);
            foreach (var child in t.m_children) child.m_parent = t;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = t;
            go.m_components[0] = t;
            return t;
        }

        internal static Type FindType(string name)
        {
            if (s_types.TryGetValue(name, out var t)) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (var ns in s_engineNamespaces)
                    if ((t = asm.GetType(ns.Length == 0 ? name : ns + "." + name)) != null) break;
                if (t != null) break;
            }
            return s_types[name] = t;
        }

        #region Values
        static void SetMember(object target, string pair, Dictionary<string, GameObject> objects)
        {
            int eq = pair.IndexOf('=');
            if (eq < 0) throw new FormatException($"'{pair}' is not field=value");
            var name = pair.Substring(0, eq);
            var type = target.GetType();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo f = null; PropertyInfo p = null;
            for (var bt = type; bt != null && f == null && p == null; bt = bt.BaseType)
            {
                f = bt.GetField(name, flags | BindingFlags.DeclaredOnly);
                p = f == null ? bt.GetProperty(name, flags | BindingFlags.DeclaredOnly) : null;
            }
            if (f == null && p == null) throw new FormatException($"{type.Name} has no field {name}");
            var value = Convert(pair.Substring(eq + 1), f?.FieldType ?? p.PropertyType, objects);
            if (f != null) f.SetValue(target, value); else p.SetValue(target, value);
        }

        static object Convert(string s, Type type, Dictionary<string, GameObject> objects)
        {
            if (s.Length > 1 && s[0] == '"') return UnQuote(s);
            if (type == typeof(string)) return s;
            if (type == typeof(bool)) return s == "true";
            if (type.IsEnum) return Enum.Parse(type, s);
            if (type.IsPrimitive) return System.Convert.ChangeType(double.Parse(s, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
            if (type == typeof(Color))
            {
                if (s[0] == '#')
                {
                    float B(int i) => i + 2 <= s.Length ? int.Parse(s.Substring(i, 2), NumberStyles.HexNumber) / 255f : 1f;
                    return new Color(B(1), B(3), B(5), B(7));
                }
                var c = Numbers(s); return new Color(c[0], c[1], c[2], c.Length > 3 ? c[3] : 1);
            }
            if (type == typeof(Vector2)) { var v = Numbers(s); return new Vector2(v[0], v[1]); }
            if (type == typeof(Vector3)) { var v = Numbers(s); return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0); }
            if (type == typeof(Quaternion)) { var v = Numbers(s); return Quaternion.Euler(v[0], v[1], v[2]); }
            if (type == typeof(Rect)) { var v = Numbers(s); return new Rect(v[0], v[1], v[2], v[3]); }
            var element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null)
            {
                List<object> items;
                int star = s.LastIndexOf('*');
                if (s[0] != '[' && star > 0)
                {
                    var baseName = s.Substring(0, star);
                    items = Enumerable.Range(0, int.Parse(s.Substring(star + 1))).Select(i => Convert(baseName + i, element, objects)).ToList();
                }
                else items = Split(s.Substring(1, s.Length - 2), ',').Select(e => Convert(e, element, objects)).ToList();
                if (type.IsArray) { var a = Array.CreateInstance(element, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); return a; }
                var l = (IList)Activator.CreateInstance(type); foreach (var i in items) l.Add(i); return l;
            }
            if (s == "null") return null;
            if (s[0] == '@')
            {
                if (!objects.TryGetValue(s.Substring(1), out var go)) throw new FormatException($"no object {s} in this prefab");
                return type == typeof(GameObject) ? go : type.IsAssignableFrom(typeof(GameObject)) ? go : (object)go.GetComponent(type) ?? throw new FormatException($"{s} has no {type.Name}");
            }
            if (type == typeof(GameObject)) return Resources.Load<GameObject>(s) ?? throw new FormatException($"no prefab {s}");
            if (typeof(Component).IsAssignableFrom(type)) return Resources.Load(s, type) ?? throw new FormatException($"no prefab {s} with {type.Name}");
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(s, type);
            if (s[0] == '{')
            {
                var o = Activator.CreateInstance(type);
                foreach (var pair in Split(s.Substring(1, s.Length - 2), ' ')) SetMember(o, pair, objects);
                return o;
            }
            throw new FormatException($"cannot read '{s}' as {type.Name}");
        }

        static float[] Numbers(string s) => s.Trim('(', ')').Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        static string UnQuote(string s) => s.Substring(1, s.Length - 2).Replace("\\n", "\n").Replace("\\\"", "\"");

        static void SetAnimator(Animator a, string args, string path)
        {
            if (args.StartsWith("unscaled;")) { a.updateMode = AnimatorUpdateMode.UnscaledTime; args = args.Substring(9); }
            var clips = new List<AnimationClip>();
            foreach (var spec in Split(args, ','))
            {
                var words = Split(spec, ' ');
                if (words.Count == 0) continue;
                var clip = new AnimationClip { m_name = words[0], length = float.Parse(words[1], CultureInfo.InvariantCulture) };
                for (int i = 2; i < words.Count; i++)
                {
                    if (words[i] == "loop") { clip.isLooping = true; continue; }
                    if (words[i][0] == '>') { clip.m_next = words[i].Substring(1); continue; }
                    var m = words[++i];
                    if (m.EndsWith(".active=true") || m.EndsWith(".active=false"))
                    {
                        int dot = m.LastIndexOf(".active=");
                        clip.m_events.Add((float.Parse(words[i - 1].Substring(1), CultureInfo.InvariantCulture), "=" + m.Substring(0, dot), m.Substring(dot + 8)));
                        continue;
                    }
                    int paren = m.IndexOf('(');
                    clip.m_events.Add((float.Parse(words[i - 1].Substring(1), CultureInfo.InvariantCulture),
                        paren < 0 ? m : m.Substring(0, paren), paren < 0 ? null : m.Substring(paren + 1, m.Length - paren - 2).Trim('"')));
                }
                clips.Add(clip);
            }
            a.runtimeAnimatorController = new RuntimeAnimatorController { m_name = a.gameObject.name, m_clips = clips.ToArray() };
        }

        /// <summary> Splits at the separator outside quotes and brackets. </summary>
        internal static List<string> Split(string s, char sep)
        {
            var parts = new List<string>();
            var cur = new StringBuilder();
            int depth = 0; bool quoted = false;
            foreach (char ch in s)
            {
                if (ch == '"' ) quoted = !quoted;
                else if (!quoted && "([{".IndexOf(ch) >= 0) depth++;
                else if (!quoted && ")]}".IndexOf(ch) >= 0) depth--;
                if (ch == sep && depth == 0 && !quoted) { if (cur.ToString().Trim().Length > 0) parts.Add(cur.ToString().Trim()); cur.Clear(); }
                else cur.Append(ch);
            }
            if (cur.ToString().Trim().Length > 0) parts.Add(cur.ToString().Trim());
            return parts;
        }
        #endregion
    }
}
