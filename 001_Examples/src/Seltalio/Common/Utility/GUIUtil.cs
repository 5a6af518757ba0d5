using UnityEngine;

namespace Seltalio.Common.Utility
{
    /// <summary>
    /// Helpers for immediate-mode (OnGUI) drawing.
    /// </summary>
    public static class GUIUtil
    {
        /// <summary>
        /// Screen density at which one GUI unit is one pixel.
        /// </summary>
        private const float REFERENCE_DPI = 160f;

        /// <summary>
        /// Scales GUI.matrix so that GUI units keep about the same physical size on dense screens,
        /// and returns the scale (at least 1; 1 when the density is unknown). The screen is then
        /// Screen.width / scale units wide.
        /// </summary>
        public static float ScaleGUI()
        {
            float scale = Mathf.Max(1f, Screen.dpi / REFERENCE_DPI);
            GUI.matrix = Matrix4x4.Scale(new Vector3(scale, scale, 1f));
            return scale;
        }
    }
}
