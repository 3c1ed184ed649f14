// Stand-in for the Unity engine's Screen settings: a landscape 1920 x 1080 screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;

        public static int width { get { return 1920; } }

        public static int height { get { return 1080; } }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
