// Stand-in for DOTween's chain settings and shortcut extensions (the DOTween plug-in is not here): the shortcuts start
// tweens on Transform, Material and UI Image values; the settings set up a tween and return it.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        // The end value becomes the start: the target jumps there now and tweens back to the value it had.
        public static Tweener From(this Tweener t) { t.isFrom = true; t.Prepare(); t.apply(0f); return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float p) => a + (b - a) * p;
        static Vector3 Add(Vector3 a, Vector3 b) => a + b;

        public static Tweener DOMove(this Transform tr, Vector3 to, float duration, bool snapping = false) =>
            DOTween.Add(tr, duration, () => tr.position, v => tr.position = snapping ? Round(v) : v, to, Lerp, Add);

        public static Tweener DOLocalMove(this Transform tr, Vector3 to, float duration, bool snapping = false) =>
            DOTween.Add(tr, duration, () => tr.localPosition, v => tr.localPosition = snapping ? Round(v) : v, to, Lerp, Add);

        // Fast turns each angle the short way round; FastBeyond360 turns through the full difference of the angles;
        // LocalAxisAdd adds the angles to the local rotation.
        public static Tweener DORotate(this Transform tr, Vector3 to, float duration, RotateMode mode = RotateMode.Fast) =>
            mode == RotateMode.LocalAxisAdd
            ? DOTween.Add(tr, duration, () => tr.localRotation, q => tr.localRotation = q, Quaternion.Euler(to), (a, b, p) => a * Quaternion.Euler(to * p))
            : DOTween.Add(tr, duration, () => tr.eulerAngles, v => tr.eulerAngles = v, to, mode == RotateMode.Fast
                ? (a, b, p) => a + new Vector3(Mathf.DeltaAngle(a.x, b.x), Mathf.DeltaAngle(a.y, b.y), Mathf.DeltaAngle(a.z, b.z)) * p
                : Lerp, Add);

        public static Tweener DOScale(this Transform tr, float to, float duration) =>
            DOTween.Add(tr, duration, () => tr.localScale, v => tr.localScale = v, Vector3.one * to, Lerp, Add);

        public static Tweener DOShakePosition(this Transform tr, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
            DOTween.Add(tr, duration, () => tr.position, v => tr.position = snapping ? Round(v) : v, Vector3.zero,
                Shake(strength, vibrato, fadeOut)).SetEase(Ease.Linear);

        public static Tweener DOShakeRotation(this Transform tr, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true) =>
            DOTween.Add(tr, duration, () => tr.localEulerAngles, v => tr.localEulerAngles = v, Vector3.zero,
                Shake(strength, vibrato, fadeOut)).SetEase(Ease.Linear);

        // A new random offset within strength for each of the vibrato steps, shrinking to none at the end if fadeOut.
        static System.Func<Vector3, Vector3, float, Vector3> Shake(Vector3 strength, int vibrato, bool fadeOut)
        {
            int step = -1;
            Vector3 offset = Vector3.zero;
            return (a, b, p) =>
            {
                if (p >= 1f) return a;
                int s = (int)(p * vibrato);
                if (s != step)
                {
                    step = s;
                    offset = new Vector3(strength.x * Random.Range(-1f, 1f), strength.y * Random.Range(-1f, 1f), strength.z * Random.Range(-1f, 1f));
                }
                return a + offset * (fadeOut ? 1f - p : 1f);
            };
        }

        static Vector3 Round(Vector3 v) => new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));

        public static Tweener DOColor(this Material m, Color to, string property, float duration) =>
            DOTween.Add(m, duration, () => m.GetColor(property), c => m.SetColor(property, c), to, LerpColor);

        public static Tweener DOFade(this Image img, float to, float duration) =>
            DOTween.Add(img, duration, () => img.color.a, a => { Color c = img.color; c.a = a; img.color = c; }, to,
                (a, b, p) => a + (b - a) * p);

        static Color LerpColor(Color a, Color b, float p) =>
            new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p);

        // Complete jumps the target's tweens to their end and calls their OnComplete; Kill stops them where they are.
        public static int DOComplete(this Component c) => DOTween.Kill(c, true);
        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);
    }
}
