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

        /// <summary>A point inside the circle of radius 1, evenly spread over its area.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = generator.NextDouble() * 2 * System.Math.PI, r = System.Math.Sqrt(generator.NextDouble());
                return new Vector2((float)(r * System.Math.Cos(angle)), (float)(r * System.Math.Sin(angle)));
            }
        }

        /// <summary>An int from min up to, not including, max.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }
    }
}
