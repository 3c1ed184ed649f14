// Stand-in for the Unity engine's Time: a fixed step of 1/30 s of game time a frame.
namespace UnityEngine
{
    public static class Time
    {
        public const float frameStep = 1f / 30f;

        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }

        public static float deltaTime { get { return frameStep * timeScale; } }

        internal static void Advance()
        {
            frameCount++;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            // Real time here moves one fixed step a frame and ignores timeScale, whereas Unity
            // follows the wall clock.
            realtimeSinceStartup += frameStep;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            time = timeSinceLevelLoad = realtimeSinceStartup = 0;
            frameCount = 0;
        }
    }
}
