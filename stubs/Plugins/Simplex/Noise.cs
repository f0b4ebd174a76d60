// Stand-in for the SimplexNoise library (Simplex.Noise): seeded one-dimensional simplex noise in [-1, 1].
namespace Simplex
{
    public static class Noise
    {
        static int seed;
        static byte[] perm;

        /// <summary>Setting the seed reshuffles the permutation table, so the same seed gives the same noise.</summary>
        public static int Seed
        {
            get { return seed; }
            set { seed = value; perm = null; }
        }

        public static float Generate(float x)
        {
            if (perm == null) Build();
            int i0 = x >= 0 ? (int)x : (int)x - 1;
            float x0 = x - i0;
            float x1 = x0 - 1f;
            return 0.395f * (Corner(perm[i0 & 255], x0) + Corner(perm[(i0 + 1) & 255], x1));
        }

        // The contribution of one lattice corner: a radial falloff times a pseudo-random gradient.
        static float Corner(int hash, float d)
        {
            float t = 1f - d * d;
            t *= t;
            int h = hash & 15;
            float grad = 1f + (h & 7);
            if ((h & 8) != 0) grad = -grad;
            return t * t * grad * d;
        }

        static void Build()
        {
            var p = new byte[256];
            for (int i = 0; i < 256; i++) p[i] = (byte)i;
            var random = new System.Random(seed);
            for (int i = 255; i > 0; i--)
            {
                int j = random.Next(i + 1);
                byte tmp = p[i]; p[i] = p[j]; p[j] = tmp;
            }
            perm = p;
        }
    }
}
