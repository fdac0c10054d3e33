// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (the Unity engine is not here): coroutines,
// Invoke, enable/disable messages; the frame loop (EngineLoop) drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.m_Transform; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        internal override string GetName() { return m_GameObject != null ? m_GameObject.name : base.GetName(); }
        internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; else base.SetName(value); }

        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            // Destroying a Transform here destroys its whole GameObject; Unity refuses to destroy
            // a Transform, logs an error and leaves the object in place.
            if (this is Transform) { m_GameObject.DestroyNow(); return; }
            Teardown(m_GameObject.activeInHierarchy);
        }
        internal void Teardown(bool wasActive)
        {
            if (this is Behaviour b && b.m_Awoken)
            {
                if (b is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
                if (wasActive && b.m_Enabled) EngineLoop.Call(b, "OnDisable");
                EngineLoop.Call(b, "OnDestroy");
            }
            m_Destroyed = true;
            if (!(this is Transform)) m_GameObject.m_Components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_Awoken, m_Started;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Destroyed || !gameObject.activeInHierarchy) return;
                if (value && !m_Awoken) { m_Awoken = true; EngineLoop.Call(this, "Awake"); }
                EngineLoop.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
        internal Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            EngineLoop.s_Coroutines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = EngineLoop.FindMessage(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return StartCoroutine(routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) { Stop(c => c.m_Routine == routine); }
        public void StopCoroutine(string methodName) { Stop(c => c.m_MethodName == methodName); }
        public void StopAllCoroutines() { Stop(c => true); }
        void Stop(Func<Coroutine, bool> match)
        {
            foreach (var c in EngineLoop.s_Coroutines.Where(c => c.m_Owner == this && !c.m_Done && match(c)).ToList()) c.Finish();
        }

        public void Invoke(string methodName, float time) { EngineLoop.s_Invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, at = Time.time + time, rate = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.s_Invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate }); }
        public void CancelInvoke() { EngineLoop.s_Invokes.RemoveAll(i => i.owner == (object)this); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_MethodName;
        internal bool m_Done;
        internal object m_Wait;
        internal float m_WaitUntil;
        internal Coroutine m_Child;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner; m_Routine = routine; m_MethodName = methodName;
        }

        internal void Finish() { m_Done = true; if (m_Child != null) m_Child.Finish(); }

        // Whether the current wait is over in the given phase of the frame.
        internal bool Ready(EngineLoop.Phase phase)
        {
            var w = m_Wait;
            if (w is WaitForEndOfFrame) return phase == EngineLoop.Phase.EndOfFrame;
            if (w is WaitForFixedUpdate) return phase == EngineLoop.Phase.Fixed;
            if (phase != EngineLoop.Phase.Update) return false;
            if (w is WaitForSeconds) return Time.time >= m_WaitUntil;
            if (w is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= m_WaitUntil;
            if (w is Coroutine c) return c.m_Done;
            if (w is AsyncOperation a) return a.isDone;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            return true;
        }

        internal void Step()
        {
            if (m_Done) return;
            if ((object)m_Owner == null || m_Owner.m_Destroyed) { m_Done = true; return; }
            bool more;
            try { more = m_Routine.MoveNext(); }
            catch (Exception e) { EngineLoop.Report(e); more = false; }
            if (!more) { m_Done = true; return; }
            var w = m_Routine.Current;
            m_Wait = w;
            if (w is WaitForSeconds ws) m_WaitUntil = Time.time + ws.m_Seconds;
            else if (w is WaitForSecondsRealtime wr) m_WaitUntil = Time.realtimeSinceStartup + wr.waitTime;
            else if (w is IEnumerator nested)
            {
                m_Child = new Coroutine(m_Owner, nested, null);
                EngineLoop.s_Coroutines.Add(m_Child);
                m_Wait = m_Child;
                m_Child.Step();
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        /// <summary>
        /// keepWaiting is always false in this stub, unlike Unity, where it stays true until the
        /// real-time delay has passed, so code that polls it directly gets no wait. Coroutines
        /// still wait, because Step stores a realtimeSinceStartup deadline for this type and Ready
        /// checks it before the CustomYieldInstruction case.
        /// </summary>
        public override bool keepWaiting { get { return false; } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done = true;
        internal Action m_Activate;
        public bool isDone { get { return m_Done; } }
        /// <summary>
        /// Only two values appear here: 0.9 before Complete and 1 after it. In Unity, progress
        /// rises from 0 toward 0.9 while the load runs.
        /// </summary>
        public float progress { get { return m_Done ? 1f : 0.9f; } }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void Complete()
        {
            m_Activate?.Invoke();
            m_Done = true;
            completed?.Invoke(this);
        }
    }
}
