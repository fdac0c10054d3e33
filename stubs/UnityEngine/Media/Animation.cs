// Stand-in for UnityEngine's legacy Animation, AnimationState, AnimationClip, AnimationEvent and WrapMode (the
// Unity engine is not here): no bones move, but each playing state's time advances with Time.deltaTime in
// Update, a clip ends or wraps by its wrap mode, cross-fades and queued plays hand over, and animation events
// are sent to the GameObject as the time passes them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
    }

    public class AnimationClip : Object
    {
        internal List<AnimationEvent> m_Events = new List<AnimationEvent>();
        /// <summary>
        /// The length can be set here; in Unity it is read-only and comes from the clip's curves.
        /// </summary>
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
    }

    public class AnimationState
    {
        internal Animation m_Owner;
        internal float m_FadeRate; // weight lost per second while fading out, 0 if not fading
        internal AnimationState(Animation owner, AnimationClip clip, string name) { m_Owner = owner; this.clip = clip; this.name = name; }
        public string name { get; set; }
        public AnimationClip clip { get; }
        public bool enabled { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip.length; } }
        internal WrapMode Mode
        {
            get
            {
                var m = wrapMode != WrapMode.Default ? wrapMode : clip.wrapMode != WrapMode.Default ? clip.wrapMode : m_Owner.wrapMode;
                return m == WrapMode.Default ? WrapMode.Once : m;
            }
        }
    }

    public class Animation : Behaviour
    {
        List<AnimationState> m_States = new List<AnimationState>();
        int m_StatesOf; // instance id the states belong to: a copy made by Instantiate starts fresh states
        List<string> m_Queue = new List<string>();
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        List<AnimationState> States
        {
            get
            {
                if (m_StatesOf != GetInstanceID())
                {
                    m_States = m_States.Select(s => new AnimationState(this, s.clip, s.name)).ToList();
                    m_Queue = new List<string>();
                    m_StatesOf = GetInstanceID();
                }
                return m_States;
            }
        }

        public AnimationState this[string name] { get { return States.FirstOrDefault(s => s.name == name); } }
        public void AddClip(AnimationClip clip, string newName)
        {
            States.RemoveAll(s => s.name == newName);
            States.Add(new AnimationState(this, clip, newName));
        }
        public AnimationClip GetClip(string name) { return this[name]?.clip; }

        public bool isPlaying { get { return States.Any(s => s.enabled); } }
        public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation) { m_Queue.Clear(); return Begin(animation, 0f); }
        public void CrossFade(string animation) { CrossFade(animation, 0.3f); }
        public void CrossFade(string animation, float fadeLength) { m_Queue.Clear(); Begin(animation, fadeLength); }
        // Starts once every playing state has finished (QueueMode.CompleteOthers).
        public void CrossFadeQueued(string animation) { CrossFadeQueued(animation, 0.3f); }
        /// <summary>
        /// Returns nothing and queues the same state by name, while Unity returns a new cloned
        /// AnimationState for each queued play.
        /// </summary>
        public void CrossFadeQueued(string animation, float fadeLength)
        {
            if (this[animation] == null) return;
            if (!isPlaying) { Rewind(animation); Begin(animation, fadeLength); }
            else m_Queue.Add(animation);
        }

        public void Rewind(string name) { var s = this[name]; if (s != null) s.time = 0f; }

        bool Begin(string name, float fadeLength)
        {
            var target = this[name];
            if (target == null) return false;
            foreach (var s in States)
            {
                if (s == target || !s.enabled) continue;
                if (fadeLength <= 0f) Halt(s);
                else s.m_FadeRate = 1f / fadeLength;
            }
            target.enabled = true;
            // The target is at full weight at once, while Unity fades it in over fadeLength.
            target.weight = 1f;
            target.m_FadeRate = 0f;
            return true;
        }

        static void Halt(AnimationState s) { s.enabled = false; s.time = 0f; s.weight = 0f; s.m_FadeRate = 0f; }

        void Update()
        {
            float dt = Time.deltaTime;
            foreach (var s in States.ToArray())
            {
                if (!s.enabled) continue;
                if (s.m_FadeRate > 0f)
                {
                    s.weight -= s.m_FadeRate * dt;
                    if (s.weight <= 0f) { Halt(s); continue; }
                }
                float from = s.time, to = from + dt * s.speed, len = s.length;
                var mode = s.Mode;
                bool ends = mode == WrapMode.Once && ((s.speed > 0f && to >= len) || (s.speed < 0f && to <= 0f));
                if (ends) to = s.speed > 0f ? len : 0f;
                s.time = to;
                FireEvents(s, mode, from, to, ends);
                if (ends && s.enabled && s.time == to) Halt(s);
            }
            if (m_Queue.Count > 0 && !isPlaying)
            {
                string next = m_Queue[0];
                m_Queue.RemoveAt(0);
                Rewind(next);
                // A queued play starts with no fade, so the fadeLength given to CrossFadeQueued is
                // not used once it was queued, unlike Unity, which cross-fades into it.
                Begin(next, 0f);
            }
        }

        // Sends each event whose time lies in the stretch just played, in playing order.
        void FireEvents(AnimationState s, WrapMode mode, float from, float to, bool ends)
        {
            var events = s.clip.m_Events;
            float len = s.length;
            if (events.Count == 0 || len <= 0f || from == to) return;
            bool forward = to > from, cyclic = mode == WrapMode.Loop || mode == WrapMode.PingPong;
            float lo = Math.Min(from, to), hi = Math.Max(from, to);
            int k0 = cyclic ? (int)Math.Floor(lo / len) : 0, k1 = cyclic ? (int)Math.Floor(hi / len) : 0;
            var hits = new List<KeyValuePair<float, AnimationEvent>>();
            for (int k = k0; k <= k1; k++)
                foreach (var e in events)
                {
                    float at = k * len + (mode == WrapMode.PingPong && (k & 1) != 0 ? len - e.time : e.time);
                    bool inside = forward ? at >= lo && (at < hi || (ends && at <= hi)) : at <= hi && (at > lo || (ends && at >= lo));
                    if (inside) hits.Add(new KeyValuePair<float, AnimationEvent>(at, e));
                }
            foreach (var h in forward ? hits.OrderBy(h => h.Key) : hits.OrderByDescending(h => h.Key)) Send(h.Value);
        }

        // The argument follows the receiver's parameter type, as Unity picks it.
        void Send(AnimationEvent e)
        {
            var method = gameObject.GetComponents<MonoBehaviour>()
                .SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                .FirstOrDefault(m => m.Name == e.functionName && m.GetParameters().Length <= 1);
            var p = method?.GetParameters();
            // With no matching receiver nothing is reported, while Unity logs an error that the
            // AnimationEvent has no receiver.
            if (p == null || p.Length == 0) { gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver); return; }
            Type t = p[0].ParameterType;
            object arg = t == typeof(AnimationEvent) ? e : t == typeof(string) ? e.stringParameter : t == typeof(float) ? e.floatParameter
                : t == typeof(int) ? e.intParameter : (object)e.objectReferenceParameter;
            gameObject.SendMessage(e.functionName, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
