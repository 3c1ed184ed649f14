// Stand-in for the Unity engine's Random: seeded, so that a run repeats.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random(0);

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        public static float value { get { return (float)generator.NextDouble(); } }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>An int from min up to, not including, max.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }
    }
}
