// Stand-in for the Unity engine (UnityEngine.Graphics, Gizmos, LightmapSettings, LightmapData, RenderSettings,
// UnityEngine.Rendering.AmbientMode): drawing calls do nothing headless; settings are kept.
namespace UnityEngine
{
    /// <summary>
    /// Low-level drawing. Nothing is drawn headless, so Blit leaves the destination as it was.
    /// </summary>
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
        }
    }

    /// <summary>
    /// Editor scene-view drawing: nothing is drawn headless; color and matrix are kept.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    /// <summary>
    /// One baked lightmap.
    /// </summary>
    public sealed class LightmapData
    {
        public Texture2D lightmapColor { get; set; }
    }

    /// <summary>
    /// The scene's baked lightmaps (none headless unless code sets them).
    /// </summary>
    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
    }

    /// <summary>
    /// The scene's ambient lighting values.
    /// </summary>
    public static class RenderSettings
    {
        public static Rendering.AmbientMode ambientMode { get; set; }

        public static Color ambientSkyColor { get; set; }

        public static Color ambientEquatorColor { get; set; }

        public static Color ambientGroundColor { get; set; }
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>
    /// Where ambient light comes from.
    /// </summary>
    public enum AmbientMode
    {
        Skybox = 0,
        Trilight = 1,
        Flat = 3,
        Custom = 4
    }
}
