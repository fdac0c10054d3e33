// Stand-in for UnityEngine's PlayerPrefs (the Unity engine is not here): string key/value pairs kept
// in <persistentDataPath>/PlayerPrefs.json, written by Save (and Application.Quit) and read back on
// first use. Values are stored with their type letter: s (string) or f (float).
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

        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out string v) && v[0] == 's' ? v.Substring(1) : defaultValue;
        public static void SetString(string key, string value) => Prefs[key] = "s" + value;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out string v) && v[0] == 'f' ? float.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
        public static void SetFloat(string key, float value) => Prefs[key] = "f" + value.ToString("R", CultureInfo.InvariantCulture);
        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static void Save()
        {
            if (prefs != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }
    }
}
