// Stand-in for CodeStage Anti-Cheat's ObscuredPrefs: stores through PlayerPrefs, not obscured.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
        public static string GetString(string key) => PlayerPrefs.GetString(key);
        public static bool HasKey(string key) => PlayerPrefs.HasKey(key);
    }
}
