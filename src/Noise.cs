using System;

namespace Util
{
    /// <summary>
    /// 3-D Perlin noise: gradients at the corners of the unit cube around the point, blended with a
    /// smooth fade curve.
    /// </summary>
    public static class Noise
    {
        // 256 shuffled values, written twice so corner lookups need no wrapping.
        private static readonly int[] perm = MakePermutation();

        /// <summary>
        /// Shuffles 0..255 with a fixed linear congruential generator, so the noise is the same
        /// every run.
        /// </summary>
        private static int[] MakePermutation()
        {
            var p = new int[512];
            for (int i = 0; i < 256; i++)
                p[i] = i;

            uint seed = 2024;
            for (int i = 255; i > 0; i--)
            {
                seed = seed * 1664525u + 1013904223u;
                int j = (int)((seed >> 16) % (uint)(i + 1));
                (p[i], p[j]) = (p[j], p[i]);
            }

            for (int i = 0; i < 256; i++)
                p[256 + i] = p[i];
            return p;
        }

        /// <summary>
        /// Noise in 0..1; it changes smoothly with the position and is 0.5 at whole coordinates.
        /// </summary>
        public static float GetNoise(double x, double y, double z)
        {
            double fx = Math.Floor(x), fy = Math.Floor(y), fz = Math.Floor(z);
            int X = (int)fx & 255, Y = (int)fy & 255, Z = (int)fz & 255;
            x -= fx;
            y -= fy;
            z -= fz;

            double u = Fade(x), v = Fade(y), w = Fade(z);

            int a = perm[X] + Y, aa = perm[a] + Z, ab = perm[a + 1] + Z;
            int b = perm[X + 1] + Y, ba = perm[b] + Z, bb = perm[b + 1] + Z;

            double near = Lerp(v,
                Lerp(u, Grad(perm[aa], x, y, z), Grad(perm[ba], x - 1, y, z)),
                Lerp(u, Grad(perm[ab], x, y - 1, z), Grad(perm[bb], x - 1, y - 1, z)));
            double far = Lerp(v,
                Lerp(u, Grad(perm[aa + 1], x, y, z - 1), Grad(perm[ba + 1], x - 1, y, z - 1)),
                Lerp(u, Grad(perm[ab + 1], x, y - 1, z - 1), Grad(perm[bb + 1], x - 1, y - 1, z - 1)));

            return (float)Math.Clamp((Lerp(w, near, far) + 1.0) / 2.0, 0.0, 1.0);
        }

        private static double Fade(double t) => t * t * t * (t * (t * 6 - 15) + 10);

        private static double Lerp(double t, double a, double b) => a + t * (b - a);

        /// <summary>
        /// Dot product of the offset with one of twelve cube-edge directions picked by the hash.
        /// </summary>
        private static double Grad(int hash, double x, double y, double z)
        {
            int h = hash & 15;
            double u = h < 8 ? x : y;
            double v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
            return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
        }
    }
}
