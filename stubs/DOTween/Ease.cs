// Stand-in for DOTween's easing (the DOTween plug-in is not here): Ease and RotateMode, and the easing math
// (also used by the iTween stand-in).
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    // Each family after Linear is In, Out, InOut; Out and InOut are built from the family's In curve.
    internal static class EaseMath
    {
        public static float Evaluate(Ease e, float t)
        {
            if (e == Ease.Unset) e = Ease.OutQuad;
            if (e == Ease.Linear) return t;
            int family = ((int)e - 2) / 3, mode = ((int)e - 2) % 3;
            if (mode == 0) return In(family, t);
            if (mode == 1) return 1f - In(family, 1f - t);
            return t < 0.5f ? In(family, 2f * t) * 0.5f : 1f - In(family, 2f - 2f * t) * 0.5f;
        }

        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
                case 1: case 2: case 3: case 4: return Mathf.Pow(t, family + 1);
                case 5: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
                case 6: return 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - t * t));
                case 7: return t * t * (2.70158f * t - 1.70158f);
                default: return 1f - Bounce(1f - t);
            }
        }

        // Out-bounce: a fall that hits the ground at t=1/2.75 and rebounds three times, each lower.
        static float Bounce(float t)
        {
            const float k = 7.5625f, d = 2.75f;
            if (t < 1f / d) return k * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
            t -= 2.625f / d; return k * t * t + 0.984375f;
        }
    }
}
