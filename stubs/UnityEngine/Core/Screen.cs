// Stand-in for the Unity engine: Screen, a fixed phone-sized screen (state kept).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int SystemSetting = -2;
    }
}
