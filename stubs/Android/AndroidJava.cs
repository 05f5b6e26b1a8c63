// Stand-in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass): no Java behind it; it records each call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary> Every constructor, call and static field read, as "class.method(args)", oldest first; for the host and tests. </summary>
        public static readonly List<string> Calls = new List<string>();

        readonly string m_className;
        readonly object[] m_args;

        static AndroidJavaObject() { Engine.OnReset += Calls.Clear; }

        public AndroidJavaObject(string className, params object[] args) : this(className, args, true) { }
        internal AndroidJavaObject(string className, object[] args, bool record)
        {
            m_className = className;
            m_args = args ?? new object[0];
            if (record) Record($"new {className}({Format(m_args)})");
        }

        public void Call(string methodName, params object[] args) => Record($"{m_className}.{methodName}({Format(args)})");
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            // java.io.File answers whether its file is there
            if (m_className == "java.io.File" && methodName == "exists" && typeof(T) == typeof(bool)) return (T)(object)System.IO.File.Exists((string)m_args[0]);
            return Result<T>(methodName);
        }
        public T CallStatic<T>(string methodName, params object[] args) { Call(methodName, args); return Result<T>(methodName); }
        public T GetStatic<T>(string fieldName) { Record($"{m_className}.{fieldName}"); return Result<T>(fieldName); }

        // listed for tests, and logged for the player of play/ (--log)
        static void Record(string call) { Calls.Add(call); Debug.Log("Android: " + call); }

        // an object result is a new handle named after where it came from; anything else is the default value
        T Result<T>(string name) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject($"{m_className}.{name}", null, false) : default;

        static string Format(object[] args) => string.Join(", ", (args ?? new object[0]).Select(a => a is AndroidJavaObject o ? o.m_className : a?.ToString() ?? "null"));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, null, false) { }
    }
}
