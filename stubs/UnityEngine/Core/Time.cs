// Stand-in for the Unity engine (UnityEngine.Time): game time advanced by the Runner one frame at a time
// (Runner.FrameDeltaTime, scaled by timeScale). Inside FixedUpdate, time and deltaTime are the fixed ones.
namespace UnityEngine
{
    /// <summary>
    /// Frame and game time.
    /// </summary>
    public static class Time
    {
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static double s_FixedTime;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static bool s_InFixedStep;

        /// <summary>Game time at the start of this frame (the fixed time inside FixedUpdate).</summary>
        public static float time
        {
            get { return (float)(s_InFixedStep ? s_FixedTime : s_Time); }
        }

        public static float deltaTime
        {
            get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; }
        }

        public static float unscaledTime
        {
            get { return (float)s_UnscaledTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_UnscaledDeltaTime; }
        }

        /// <summary>Time since start-up, not scaled; headless it is the stepped time, so runs repeat exactly.</summary>
        public static float realtimeSinceStartup
        {
            get { return (float)s_UnscaledTime; }
        }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            s_Time = s_UnscaledTime = s_FixedTime = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_InFixedStep = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
