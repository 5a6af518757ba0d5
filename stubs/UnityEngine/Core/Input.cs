// Stand-in for the Unity engine (UnityEngine.Input, KeyCode): keys and mouse buttons pressed by the Runner;
// a press is down for one frame and up the next.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Key codes.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    /// <summary>
    /// Keyboard and mouse buttons, as pressed by the Runner.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

        /// <summary>The key is down in the next frame and up in the one after.</summary>
        internal static void Press(KeyCode key)
        {
            s_Pressed.Add(key);
        }

        /// <summary>Mouse button 0, 1 or 2, down and up the same way.</summary>
        internal static void PressMouse(int button)
        {
            Press(KeyCode.Mouse0 + button);
        }

        /// <summary>Called by the Runner at the start of each frame.</summary>
        internal static void NextFrame()
        {
            s_Up = s_Down;
            s_Down = new HashSet<KeyCode>(s_Pressed);
            s_Pressed.Clear();
        }

        internal static void Reset()
        {
            s_Pressed.Clear();
            s_Down.Clear();
            s_Up.Clear();
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_Up.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_Down.Contains(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return s_Up.Contains(KeyCode.Mouse0 + button);
        }
    }
}
