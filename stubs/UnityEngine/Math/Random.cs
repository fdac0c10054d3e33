// Stand-in for UnityEngine's Random (the Unity engine is not here): one global xorshift128 generator;
// `seed` reads back part of the moving state, so it changes as numbers are drawn.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static uint s0, s1, s2, s3;
        static Random() { InitState(Environment.TickCount); }

        public static void InitState(int seed)
        {
            s0 = (uint)seed; s1 = s0 * 1812433253u + 1u; s2 = s1 * 1812433253u + 1u; s3 = s2 * 1812433253u + 1u;
        }
        public static int seed { get => (int)s0; set => InitState(value); }

        static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // Uniform in [0, 1], both ends included.
        public static float value => (Next() & 0xFFFFFF) / (float)0xFFFFFF;
        public static float Range(float min, float max) => min + (max - min) * value;
        // max is excluded (min is returned when they are equal).
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            long span = (long)max - min;
            return (int)(min + (long)(Next() % (ulong)Math.Abs(span)) * Math.Sign(span));
        }
    }
}
