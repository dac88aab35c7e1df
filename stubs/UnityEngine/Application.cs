// Stand-in for UnityEngine.Application and UnityEngine.Screen (the engine is absent here): the
// platform and paths that the driver sets, Quit ending the driver's loop, OpenURL logged.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Settable here with a Linux-player default, whereas Unity's is read-only and reports the
        /// real platform.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string streamingAssetsPath { get; set; } = Path.Combine(System.AppContext.BaseDirectory, "StreamingAssets");

        public static void Quit() { Engine.quitRequested = true; }
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080 unless set, whereas Unity's are read-only and give the real window
        /// size.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 96f;
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic, Indonesian, Italian, Japanese,
        Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak,
        Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional,
        Unknown, Hungarian
    }
}
