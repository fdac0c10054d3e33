// Stand-in for UnityEngine.SceneManagement (the Unity engine is not here): scenes are engine content and are not
// here, so a load makes an empty scene of that name; a single load destroys what is not DontDestroyOnLoad. Loads
// happen at the start of the next frame. Tests fill a scene through sceneLoaded, as its content would.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }
        public string name { get { return SceneManager.s_Names.TryGetValue(m_Handle, out var n) ? n : null; } }
        public override bool Equals(object o) { return o is Scene s && s.m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();
        internal static readonly List<int> s_Loaded = new List<int>();
        static readonly List<string> s_BuildOrder = new List<string>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        internal static int s_ActiveHandle, s_DontDestroyHandle = -1;
        static int s_NextHandle;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Build indices are handed out in the order scene names are first seen by a reset or a
        /// load. In Unity, each scene's build index is instead fixed by its place in the build
        /// settings list.
        /// </summary>
        internal static int BuildIndex(string name)
        {
            int i = s_BuildOrder.IndexOf(name);
            if (i < 0) { s_BuildOrder.Add(name); i = s_BuildOrder.Count - 1; }
            return i;
        }

        internal static void ResetScenes(string first = "Start")
        {
            s_Names.Clear(); s_Loaded.Clear(); s_Pending.Clear();
            sceneLoaded = null;
            s_Names[s_DontDestroyHandle] = "DontDestroyOnLoad";
            s_ActiveHandle = NewScene(first);
        }
        static SceneManager() { ResetScenes(); }

        static int NewScene(string name)
        {
            int h = ++s_NextHandle;
            s_Names[h] = name;
            s_Loaded.Add(h);
            BuildIndex(name);
            return h;
        }

        public static Scene GetActiveScene() { return new Scene(s_ActiveHandle); }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
        /// <summary>
        /// An index that has not been handed out yet throws ArgumentOutOfRangeException from the
        /// list here. Unity logs an error instead of throwing.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadSceneAsync(s_BuildOrder[sceneBuildIndex], mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation { m_Done = false };
            s_Pending.Add((sceneName, mode, op));
            return op;
        }

        // Loads what was asked since the last frame (those whose activation is allowed, in order).
        internal static void ProcessPending()
        {
            while (s_Pending.Count > 0 && s_Pending[0].op.allowSceneActivation)
            {
                var (name, mode, op) = s_Pending[0];
                s_Pending.RemoveAt(0);
                if (mode == LoadSceneMode.Single)
                {
                    foreach (var g in GameObject.AllLive.Where(g => g.m_Scene != s_DontDestroyHandle && g.transform.parent == null)) g.DestroyNow();
                    s_Loaded.RemoveAll(h => h != s_DontDestroyHandle);
                }
                int handle = NewScene(name);
                if (mode == LoadSceneMode.Single) s_ActiveHandle = handle;
                op.Complete();
                sceneLoaded?.Invoke(new Scene(handle), mode);
                if (mode == LoadSceneMode.Single)
                    foreach (var b in EngineLoop.s_Behaviours.Where(b => !b.m_Destroyed && b.isActiveAndEnabled).ToList())
                        EngineLoop.Call(b, "OnLevelWasLoaded", BuildIndex(name));
            }
        }
    }
}
