// Stand-in for UnityEngine.Screen (Unity's engine API): the size, orientation and sleep setting.
namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Portrait = 1,
        LandscapeLeft = 3,
        Landscape = 3
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        static Screen()
        {
            FrameLoop.Resetting += () =>
            {
                orientation = ScreenOrientation.Portrait;
                width = 1080;
                height = 1920;
                sleepTimeout = SleepTimeout.SystemSetting;
            };
        }

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;

        /// <summary>
        /// Settable here, 1080 by 1920 on reset; in Unity width and height are read-only.
        /// </summary>
        public static int width { get; set; } = 1080;

        public static int height { get; set; } = 1920;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}
