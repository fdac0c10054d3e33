// Stand-in only: the frame loop of the Unity engine stand-in, driven by the host (Player/) and the tests.
// EngineLoop.Frame() runs one frame in Unity's order: input, scene loads, Start, FixedUpdate, triggers, mouse
// messages, Update, coroutines and Invoke, LateUpdate, OnGUI, end-of-frame coroutines, destruction.
// Each frame lasts FrameStep seconds of game time. Exceptions thrown by scripts are logged and counted, as Unity
// logs them and goes on. Reset() clears the whole world (tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Each frame advances game time by exactly 1/30 s in this stub, unlike Unity, whose frame
        /// time follows the real time a frame took.
        /// </summary>
        public const float FrameStep = 1f / 30f;
        public static int ExceptionCount { get; private set; }
        public static Exception LastException { get; private set; }

        internal enum Phase { Fixed, Update, EndOfFrame }
        internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

        internal static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Frame(); }

        public static void Frame()
        {
            Time.Advance(FrameStep);
            Input.BeginFrame();
            SceneManagement.SceneManager.ProcessPending();
            foreach (var b in Live()) if (!b.m_Started) { b.m_Started = true; Call(b, "Start"); }
            // FixedUpdate runs exactly once per frame here, unlike Unity, which runs it zero or
            // more times a frame at Time.fixedDeltaTime steps.
            Broadcast("FixedUpdate");
            RunCoroutines(Phase.Fixed);
            TriggerMessages.Process();
            MouseMessages.Process();
            Broadcast("Update");
            RunCoroutines(Phase.Update);
            RunInvokes();
            Broadcast("LateUpdate");
            Event.current.used = false;
            // OnGUI is called once per frame here, unlike Unity, which calls it at least for
            // layout and repaint and again for each input event.
            Broadcast("OnGUI");
            RunCoroutines(Phase.EndOfFrame);
            DestroyPending();
        }

        public static void Reset()
        {
            foreach (var g in GameObject.s_All.ToList()) { g.m_Destroyed = true; foreach (var c in g.m_Components) c.m_Destroyed = true; }
            GameObject.s_All.Clear();
            s_Behaviours.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_PendingDestroy.Clear();
            Time.ResetClock();
            Resources.prefabs.Clear();
            Application.quitRequested = false;
            Input.ResetAll();
            SceneManagement.SceneManager.ResetScenes();
            ExceptionCount = 0; LastException = null;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            ExceptionCount++;
            LastException = e;
            Debug.LogException(e);
        }

        static List<Behaviour> Live()
        {
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            return s_Behaviours.Where(b => b.m_Enabled && b.gameObject.activeInHierarchy).ToList();
        }

        internal static void Broadcast(string message)
        {
            foreach (var b in Live())
                if (b.m_Started && b.isActiveAndEnabled) Call(b, message);
        }

        internal static void Call(Behaviour b, string message, params object[] args)
        {
            var m = FindMessage(b.GetType(), message, args.Length > 0 ? args[0] : null);
            if (m == null || m.GetParameters().Length != args.Length) return;
            Invoke(b, m, args.Length == 0 ? null : args);
        }

        internal static void Invoke(Behaviour b, MethodInfo m, object[] args)
        {
            try
            {
                var result = m.Invoke(b, args);
                if (result is IEnumerator routine && b is MonoBehaviour mb && b.gameObject.activeInHierarchy) mb.StartCoroutine(routine, m.Name);
            }
            catch (Exception e) { Report(e); }
        }

        // The method a message of this name reaches: with one parameter that takes the value, else without parameters.
        internal static MethodInfo FindMessage(Type type, string name, object value)
        {
            var key = (type, name + (value == null ? "" : "|" + value.GetType().FullName));
            if (s_Methods.TryGetValue(key, out var found)) return found;
            MethodInfo withArg = null, without = null;
            for (var t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0) without = without ?? m;
                    else if (ps.Length == 1 && withArg == null && (value == null || ps[0].ParameterType.IsInstanceOfType(value))) withArg = m;
                }
            found = value != null ? withArg ?? without : without ?? withArg;
            s_Methods[key] = found;
            return found;
        }

        static void RunCoroutines(Phase phase)
        {
            foreach (var c in s_Coroutines.ToList())
            {
                if (c.m_Done) continue;
                if ((object)c.m_Owner == null || c.m_Owner.m_Destroyed) { c.m_Done = true; continue; }
                if (c.Ready(phase)) c.Step();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static void RunInvokes()
        {
            foreach (var i in s_Invokes.ToList())
            {
                if (i.at > Time.time || i.owner.m_Destroyed) continue;
                if (!i.owner.gameObject.activeInHierarchy) continue;
                if (i.rate < 0) s_Invokes.Remove(i); else i.at += Math.Max(i.rate, 1e-4f);
                var m = FindMessage(i.owner.GetType(), i.method, null);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Invoke(i.owner, m, null);
            }
            s_Invokes.RemoveAll(i => i.owner.m_Destroyed);
        }

        static void DestroyPending()
        {
            foreach (var o in s_PendingDestroy.ToList())
                if (o.m_DestroyAt <= Time.time) { s_PendingDestroy.Remove(o); o.DestroyNow(); }
        }
    }

    public static class Time
    {
        static float s_Time, s_Unscaled, s_Delta, s_UnscaledDelta;
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }
        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_Delta; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDelta; } }
        /// <summary>
        /// This grows only by the fixed step of each frame, unlike Unity's, which follows the real
        /// clock whether or not frames run.
        /// </summary>
        public static float realtimeSinceStartup { get { return s_Unscaled; } }

        internal static void Advance(float step)
        {
            frameCount++;
            s_UnscaledDelta = step;
            s_Unscaled += step;
            s_Delta = step * timeScale;
            s_Time += s_Delta;
        }
        internal static void ResetClock()
        {
            s_Time = s_Unscaled = s_Delta = s_UnscaledDelta = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
