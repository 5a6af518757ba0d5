// Stand-in for the Unity engine (UnityEngine.Application, RuntimePlatform, SystemLanguage): a playing Android
// player headless. persistentDataPath comes from the LANERACERS_DATA environment variable, else the temp dir.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// The platforms a player can run on.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    /// <summary>
    /// The language of the device.
    /// </summary>
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    /// <summary>
    /// Facts about the running player, and quitting.
    /// </summary>
    public static class Application
    {
        internal static bool s_QuitRequested;

        /// <summary>Receives a logged message, its stack trace (for exceptions) and its type.</summary>
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised for every Debug log message.</summary>
        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isMobilePlatform
        {
            get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static string identifier
        {
            get { return "com.pelsara.laneracers"; }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Where the player may write files: $LANERACERS_DATA, else a LaneRacers folder in the temp dir.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("LANERACERS_DATA");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "LaneRacers");
                }

                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The player's data folder (the build output folder).</summary>
        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        /// <summary>Sends OnApplicationQuit to every behaviour and marks the player as quit (Runner.HasQuit).</summary>
        public static void Quit()
        {
            if (s_QuitRequested)
            {
                return;
            }

            s_QuitRequested = true;
            Lifecycle.Broadcast(m => m.OnApplicationQuit, null, true);
        }

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("[OpenURL] " + url);
        }

        public static void CaptureScreenshot(string filename, int superSize)
        {
        }
    }
}
