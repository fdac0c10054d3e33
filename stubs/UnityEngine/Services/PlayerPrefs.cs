// Stand-in for UnityEngine's PlayerPrefs (the Unity engine is not here): typed key/value pairs kept
// in <persistentDataPath>/PlayerPrefs.json, written by Save (and Application.Quit) and read back on
// first use. Values are stored with a type letter: i (int), f (float), s (string).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;

        static string FilePath => Application.persistentDataPath + "/PlayerPrefs.json";

        static Dictionary<string, string> Prefs { get { if (prefs == null) Reload(); return prefs; } }

        // Stand-in only: forgets what is in memory and reads the file again, as after a restart.
        public static void Reload() =>
            prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        static string Get(string key, char type) => Prefs.TryGetValue(key, out string v) && v[0] == type ? v.Substring(1) : null;

        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) => Prefs[key] = "s" + value;
        public static void SetInt(string key, int value) => Prefs[key] = "i" + value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Prefs[key] = "f" + value.ToString("R", CultureInfo.InvariantCulture);
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) => Prefs.Remove(key);
        public static void DeleteAll() => Prefs.Clear();

        public static void Save()
        {
            if (prefs != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }
    }
}
