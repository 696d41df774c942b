// Stand-in for UnityEngine.Random (Unity's engine API), for running the scripts outside Unity.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random s_Rng = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            if (maxExclusive > minInclusive)
            {
                return (int)(minInclusive + (long)(s_Rng.NextDouble() * ((long)maxExclusive - minInclusive)));
            }
            // Reversed bounds give a value in (max, min], as Unity does.
            return (int)(minInclusive - (long)(s_Rng.NextDouble() * ((long)minInclusive - maxExclusive)));
        }
    }
}
