// Stand-in for the Unity engine (UnityEngine.GUI, GUILayout, GUILayoutOption: immediate-mode
// GUI). Nothing is drawn. The labels, buttons and toggles drawn in a frame's OnGUI pass are
// printed to the console as "[GUI] Label: ...", "[GUI] Button: ..." and "[GUI] Toggle: ... = on/off"
// lines (line breaks in a text as "\n") whenever that list differs from the previous frame's.
// A button or toggle whose text equals pendingClick is pressed once when drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Immediate-mode GUI with explicit positions.
    /// </summary>
    public static class GUI
    {
        /// <summary>
        /// The text of the button or toggle to press in the coming OnGUI pass; cleared when it
        /// is pressed or when the frame ends.
        /// </summary>
        internal static string pendingClick;

        private static List<string> drawn = new List<string>();
        private static List<string> previousFrame = new List<string>();

        /// <summary>
        /// Tint of what is drawn; white at the start of each frame.
        /// </summary>
        public static Color color { get; set; } = Color.white;

        /// <summary>
        /// Transform of what is drawn; identity at the start of each frame.
        /// </summary>
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void Label(Rect position, string text)
        {
            Record("Label", text);
        }

        public static bool Button(Rect position, string text)
        {
            return DrawButton(text);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
        }

        internal static void BeginFrame()
        {
            drawn.Clear();
            color = Color.white;
            matrix = Matrix4x4.identity;
        }

        /// <summary>
        /// Forgets the pending click and the previous frame, so the next frame prints afresh.
        /// </summary>
        internal static void Reset()
        {
            pendingClick = null;
            drawn.Clear();
            previousFrame.Clear();
            color = Color.white;
            matrix = Matrix4x4.identity;
        }

        internal static void EndFrame()
        {
            if (pendingClick != null)
            {
                Console.WriteLine("[GUI] No button or toggle \"" + pendingClick + "\" to click");
                pendingClick = null;
            }

            if (!drawn.SequenceEqual(previousFrame))
            {
                foreach (string line in drawn)
                {
                    Console.WriteLine(line);
                }
            }

            List<string> last = previousFrame;
            previousFrame = drawn;
            drawn = last;
        }

        internal static bool DrawButton(string text)
        {
            Record("Button", text);
            return TakeClick(text);
        }

        internal static bool DrawToggle(bool value, string text)
        {
            if (TakeClick(text))
            {
                value = !value;
            }

            Record("Toggle", text + " = " + (value ? "on" : "off"));
            return value;
        }

        internal static void Record(string kind, string text)
        {
            drawn.Add("[GUI] " + kind + ": " + (text ?? "").Replace("\n", "\\n"));
        }

        private static bool TakeClick(string text)
        {
            if (pendingClick == null || pendingClick != text)
            {
                return false;
            }

            pendingClick = null;
            return true;
        }
    }

    /// <summary>
    /// Immediate-mode GUI laid out automatically; as nothing is drawn, only the controls count.
    /// </summary>
    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options)
        {
            GUI.Record("Label", text);
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.DrawButton(text);
        }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            return GUI.DrawToggle(value, text);
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical(params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

        /// <summary>
        /// Returns the scroll position unchanged: nothing scrolls here.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }
    }

    /// <summary>
    /// A size option for GUILayout; unused, as nothing is laid out.
    /// </summary>
    public sealed class GUILayoutOption
    {
        internal GUILayoutOption()
        {
        }
    }
}
