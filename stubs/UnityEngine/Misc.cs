// Stand-in for the game engine (Unity): screen, device and GUI-style holders.
namespace UnityEngine
{
    public class GUIStyle { }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1, SystemSetting = -2;
    }

    // Host.Reset restores the defaults below.
    public static class Screen
    {
        static Screen() => Host.WorldReset += () => { width = 1080; height = 1920; sleepTimeout = SleepTimeout.SystemSetting; };
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        static SystemInfo() => Host.WorldReset += () => systemMemorySize = 4096;
        public static int systemMemorySize { get; set; } = 4096; // MB; settable for a test
    }
}
