using System;
using Seltalio.Common.Utility;

namespace Seltalio.Common
{
    /// <summary>
    /// The application's pause, resume, focus and quit messages as static events, for code that is
    /// not a MonoBehaviour. They are received by the hidden object that CoroutineUtil keeps.
    /// </summary>
    public static class ApplicationState
    {
        public static event Action quit;
        public static event Action paused;
        public static event Action resumed;

        static ApplicationState()
        {
            hasFocus = true;
            CoroutineUtil.EnsureHost();
        }

        public static bool hasFocus { get; private set; }

        internal static void OnPause(bool pause)
        {
            Action handler = pause ? paused : resumed;
            if (handler != null)
            {
                handler();
            }
        }

        internal static void OnFocus(bool focus)
        {
            hasFocus = focus;
        }

        internal static void OnQuit()
        {
            if (quit != null)
            {
                quit();
            }
        }
    }
}
