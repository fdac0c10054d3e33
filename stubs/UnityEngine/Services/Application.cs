// Stand-in for UnityEngine's Application (the Unity engine is not here): paths, platform, language,
// quitting and the old LoadLevel calls, which go to SceneManager.
using System.Globalization;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum SystemLanguage { English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41 }

    public static class Application
    {
        static string persistent;

        // Stand-in only: set by Quit, read by the host.
        public static bool quitRequested;

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static int targetFrameRate { get; set; } = -1;
        public static string dataPath => Directory.GetCurrentDirectory() + "/Assets";

        // The setter is stand-in only (tests point it at a scratch folder); the folder is made on use.
        public static string persistentDataPath
        {
            get { string p = persistent ?? Directory.GetCurrentDirectory() + "/persistent"; Directory.CreateDirectory(p); return p; }
            set { persistent = value; }
        }

        // From the user's culture; settable (stand-in only) for tests.
        public static SystemLanguage systemLanguage { get; set; } = FromCulture(CultureInfo.CurrentUICulture);

        static SystemLanguage FromCulture(CultureInfo c)
        {
            switch (c.TwoLetterISOLanguageName)
            {
                case "fr": return SystemLanguage.French;
                case "de": return SystemLanguage.German;
                case "ja": return SystemLanguage.Japanese;
                case "ko": return SystemLanguage.Korean;
                case "es": return SystemLanguage.Spanish;
                case "zh": return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                default: return SystemLanguage.English;
            }
        }

        // As the player ends: the scripts get OnApplicationQuit, then the prefs are saved.
        public static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            EngineLoop.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        public static string loadedLevelName => SceneManager.GetActiveScene().name;
        public static void LoadLevel(string name) => SceneManager.LoadScene(name, LoadSceneMode.Single);
        public static AsyncOperation LoadLevelAdditiveAsync(string name) => SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);
    }
}
