// Engine stand-in: UnityEngine.Random, static pseudo-random helpers.
namespace UnityEngine
{
    public static class Random
    {
        const int FloatSteps = 1 << 24;

        // Uniform in [0, 1], both ends inclusive.
        public static float value { get { return System.Random.Shared.Next(FloatSteps + 1) / (float)FloatSteps; } }

        // Both ends inclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // Max is exclusive; if max < min the range runs downwards from min (exclusive of max); equal bounds give min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
                return System.Random.Shared.Next(minInclusive, maxExclusive);
            if (minInclusive > maxExclusive)
                return (int)(minInclusive - System.Random.Shared.NextInt64((long)minInclusive - maxExclusive));
            return minInclusive;
        }
    }
}
