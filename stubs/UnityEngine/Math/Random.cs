// Stand-in for Unity's Random (not Unity's code): a System.Random behind Unity's Range/value.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_rng = new System.Random();

        // A float in [0, 1], both ends included as in Unity.
        public static float value { get { return (float)(s_rng.Next() / (double)(int.MaxValue - 1)); } }

        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }

        // max is excluded; with min > max the result lies in (max, min], as Unity does.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return s_rng.Next(minInclusive, maxExclusive);
            return minInclusive - s_rng.Next(0, minInclusive - maxExclusive);
        }
    }
}
