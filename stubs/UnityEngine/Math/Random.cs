// Stand-in for UnityEngine's Random (own xorshift128 generator; seed from the clock unless InitState).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static uint s0, s1, s2, s3;
        static bool seeded;

        public static void InitState(int seed)
        {
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
            seeded = true;
        }

        static uint Next()
        {
            if (!seeded)
                InitState((int)DateTime.Now.Ticks);
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // 0..1, both ends included.
        public static float value => (Next() & 0x7FFFFFu) / 8388607f;

        // min..max, both ends included; min > max works too.
        public static float Range(float min, float max) => min + (max - min) * value;

        // min..max-1; min when equal; for min > max, max+1..min.
        public static int Range(int min, int max)
        {
            if (min == max)
                return min;
            if (min < max)
                return (int)(min + Next() % (uint)((long)max - min));
            return (int)(min - Next() % (uint)((long)min - max));
        }
    }
}
