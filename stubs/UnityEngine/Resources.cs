// Stand-in for Unity's Resources, TextAsset, PlayerPrefs and Application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        [NonSerialized] internal byte[] m_bytes = new byte[0];
        public byte[] bytes => m_bytes;
        public string text => Encoding.UTF8.GetString(m_bytes);
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;
    }

    /// <summary>
    /// Loads from the game's Resources folder (Engine.ResourcesPath): a TextAsset is a file of any extension but
    /// .prefab; a GameObject is built from its prefab description (Path.prefab); art is a blank placeholder
    /// named after its path. A missing TextAsset or prefab is null.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> s_cache = new Dictionary<(Type, string), Object>();

        internal static void Clear() => s_cache.Clear();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            if (s_cache.TryGetValue((type, path), out var cached) && cached) return cached;
            Object result;
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                result = PrefabLoader.Load(path);
                if (result == null && type == typeof(Object)) result = LoadText(path);
            }
            else if (type == typeof(TextAsset)) result = LoadText(path);
            else if (typeof(Component).IsAssignableFrom(type)) result = Load<GameObject>(path)?.GetComponent(type);
            else
            {
                // Any other type gives a new blank object named after the path's last segment,
                // never null, unlike Unity, which returns null when no asset is at the path.
                result = (Object)Activator.CreateInstance(type, true);
                result.name = path.Substring(path.LastIndexOf('/') + 1);
            }
            if (result != null) s_cache[(type, path)] = result;
            return result;
        }

        static TextAsset LoadText(string path)
        {
            var full = Path.Combine(Engine.ResourcesPath, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault(f => !f.EndsWith(".prefab"));
            if (file == null) return null;
            return new TextAsset { m_name = Path.GetFileName(full), m_bytes = File.ReadAllBytes(file) };
        }

        /// <summary>
        /// Nothing is freed and the operation is done at once, unlike Unity, which unloads
        /// unreferenced assets over time.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    /// <summary> Kept in a file under Engine.DataPath, written at each change. </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values = new Dictionary<string, string>();
        static string FilePath => Path.Combine(Engine.DataPath, "PlayerPrefs.json");

        internal static void Load()
        {
            s_values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Engine.DataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(s_values));
        }

        static void Set(string key, string value) { s_values[key] = value; Save(); }
        static string Get(string key, char type) =>
            s_values.TryGetValue(key, out var v) && v.Length > 0 && v[0] == type ? v.Substring(2) : null;

        public static bool HasKey(string key) => s_values.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, "i:" + value);
        public static void SetString(string key, string value) => Set(key, "s:" + value);
        public static int GetInt(string key, int defaultValue = 0) { var v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// Always Android, whatever the host runs on, unlike Unity, which reports the platform it
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static SystemLanguage systemLanguage => Engine.Language;
        public static string version => "1.0.0";
        public static string persistentDataPath => Engine.DataPath;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary> Addresses opened by OpenURL, last one last; the host prints them. </summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL: " + url); }
        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            Engine.QuitRequested = true;
        }
    }
}
