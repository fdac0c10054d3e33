// Stand-in for DOTween's tweens (the DOTween plug-in is not here): a tween moves one value of its target from the
// value it finds when it starts to its end value over its duration, ticked each frame by a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, isFrom, started, killed;
        internal TweenCallback onStart, onUpdate, onComplete;
        internal Func<Tween, Action<float>> prepare;   // reads the start value, returns the setter for progress 0..1
        internal Action<float> apply;

        internal void Prepare() { if (apply == null) apply = prepare(this); }

        internal void Tick(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return;
            if (!started) { started = true; Prepare(); onStart?.Invoke(); }
            float p = duration > 0f ? Mathf.Min(1f, (elapsed - delay) / duration) : 1f;
            apply(EaseMath.Evaluate(ease, p));
            onUpdate?.Invoke();
            if (p >= 1f) { killed = true; onComplete?.Invoke(); }
        }

        internal void Complete()
        {
            if (killed) return;
            Prepare();
            apply(1f);
            killed = true;
            onComplete?.Invoke();
        }
    }

    public sealed class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenRunner runner;

        internal static Tweener Add<T>(object target, float duration, Func<T> get, Action<T> set, T end,
            Func<T, T, float, T> lerp, Func<T, T, T> add = null)
        {
            if (runner == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            var t = new Tweener { target = target, duration = duration };
            t.prepare = tw =>
            {
                T a = get(), b = end;
                if (tw.relative) b = add(a, b);
                if (tw.isFrom) { T x = a; a = b; b = x; }
                return p => set(lerp(a, b, p));
            };
            tweens.Add(t);
            return t;
        }

        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed) continue;
                if (t.target is UnityEngine.Object o && o == null) t.killed = true;
                else t.Tick(dt);
            }
            tweens.RemoveAll(t => t.killed);
        }

        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || !Equals(t.target, target)) continue;
                if (complete) t.Complete(); else t.killed = true;
                n++;
            }
            return n;
        }
    }

    internal sealed class DOTweenRunner : MonoBehaviour
    {
        void Update() { DOTween.Step(Time.deltaTime); }
    }
}
