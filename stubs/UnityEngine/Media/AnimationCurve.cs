// Stand-in for UnityEngine's AnimationCurve and Keyframe (the Unity engine is not here): Hermite interpolation
// between keys by their tangents (an infinite tangent holds the value), wrap modes outside the keys.
using System;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
    }

    public class AnimationCurve
    {
        /// <summary>
        /// No constructor sets the keys, so length and Evaluate throw on a new curve, unlike Unity,
        /// where a new AnimationCurve has no keys and evaluates to 0.
        /// </summary>
        Keyframe[] m_Keys;
        public int length { get { return m_Keys.Length; } }
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }

        public float Evaluate(float time)
        {
            int n = m_Keys.Length;
            if (n == 0) return 0f;
            if (n == 1) return m_Keys[0].value;
            float start = m_Keys[0].time, end = m_Keys[n - 1].time, span = end - start;
            WrapMode wrap = time < start ? preWrapMode : time > end ? postWrapMode : WrapMode.Once;
            if (span > 0f && wrap == WrapMode.Loop) time = start + Repeat(time - start, span);
            else if (span > 0f && wrap == WrapMode.PingPong)
            {
                float t = Repeat(time - start, 2f * span);
                time = start + (t > span ? 2f * span - t : t);
            }
            if (time <= start) return m_Keys[0].value;
            if (time >= end) return m_Keys[n - 1].value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe a = m_Keys[i - 1], b = m_Keys[i];
            float dt = b.time - a.time;
            if (dt <= 0f || float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent
                 + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }

        static float Repeat(float t, float length) { return t - (float)Math.Floor(t / length) * length; }
    }
}
