// Stand-in for the Unity engine (UnityEngine.Texture, Texture2D, TextureFormat, RenderTexture, RenderTextureFormat,
// RenderTextureReadWrite, Sprite): Texture2D keeps a real pixel array; render textures are never drawn into headless.
namespace UnityEngine
{
    /// <summary>
    /// Base of the image types: a size in pixels.
    /// </summary>
    public class Texture : Object
    {
        [SerializeField] private int m_Width;
        [SerializeField] private int m_Height;

        public virtual int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public virtual int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
    }

    /// <summary>
    /// Pixel layouts of textures.
    /// </summary>
    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5
    }

    /// <summary>
    /// An image with pixels that code can read and write. Pixel (0, 0) is the bottom-left one;
    /// coordinates outside the texture wrap round (repeat). A new texture is transparent black.
    /// </summary>
    public class Texture2D : Texture
    {
        private static Texture2D white;

        [SerializeField] private Color[] m_Pixels = new Color[0];
        [SerializeField] private TextureFormat m_Format = TextureFormat.RGBA32;

        /// <summary>An empty (0x0) texture: the blank stand-in for missing art.</summary>
        public Texture2D()
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            base.width = width;
            base.height = height;
            m_Format = textureFormat;
            m_Pixels = new Color[width * height];
        }

        /// <summary>A shared 4x4 white texture.</summary>
        public static Texture2D whiteTexture
        {
            get
            {
                if (white == null)
                {
                    white = new Texture2D(4, 4);
                    white.name = "UnityWhite";
                    white.SetPixels(new[] { Color.white, Color.white, Color.white, Color.white, Color.white, Color.white, Color.white, Color.white,
                        Color.white, Color.white, Color.white, Color.white, Color.white, Color.white, Color.white, Color.white });
                }
                return white;
            }
        }

        public TextureFormat format { get { return m_Format; } }

        int Index(int x, int y)
        {
            x %= width;
            y %= height;
            return (y < 0 ? y + height : y) * width + (x < 0 ? x + width : x);
        }

        public Color GetPixel(int x, int y)
        {
            return m_Pixels.Length == 0 ? Color.clear : m_Pixels[Index(x, y)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (m_Pixels.Length != 0)
            {
                m_Pixels[Index(x, y)] = color;
            }
        }

        /// <summary>A copy of all pixels, row by row from the bottom.</summary>
        public Color[] GetPixels()
        {
            return (Color[])m_Pixels.Clone();
        }

        /// <summary>Sets all pixels, row by row from the bottom; colors must hold width * height.</summary>
        public void SetPixels(Color[] colors)
        {
            if (colors.Length != m_Pixels.Length)
            {
                throw new UnityException("SetPixels called with invalid number of pixels in the array");
            }
            colors.CopyTo(m_Pixels, 0);
        }

        /// <summary>
        /// Copies the source rectangle of the active render texture to (destX, destY). Nothing is
        /// drawn into render textures headless, so the copied pixels are transparent black.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    if (destX + x < width && destY + y < height)
                    {
                        SetPixel(destX + x, destY + y, Color.clear);
                    }
                }
            }
        }

        /// <summary>Uploads the pixels to the GPU: nothing to do headless.</summary>
        public void Apply()
        {
        }
    }

    /// <summary>
    /// Colour formats of render textures.
    /// </summary>
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Default = 7
    }

    /// <summary>
    /// Colour space conversion of render textures.
    /// </summary>
    public enum RenderTextureReadWrite
    {
        Default = 0,
        Linear = 1,
        sRGB = 2
    }

    /// <summary>
    /// A texture cameras and Blit draw into (never drawn into headless).
    /// </summary>
    public class RenderTexture : Texture
    {
        [SerializeField] private int m_Depth;
        [SerializeField] private RenderTextureFormat m_Format;

        /// <summary>The render texture ReadPixels reads from (null: the screen).</summary>
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default, RenderTextureReadWrite.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            base.width = width;
            base.height = height;
            m_Depth = depth;
            m_Format = format;
        }

        /// <summary>Bits of the depth buffer (0, 16 or 24).</summary>
        public int depth
        {
            get { return m_Depth; }
            set { m_Depth = value; }
        }

        public RenderTextureFormat format { get { return m_Format; } }

        /// <summary>Frees the GPU memory: nothing to do headless.</summary>
        public void Release()
        {
        }
    }

    /// <summary>
    /// A rectangle of a texture shown by UI images and sprite renderers.
    /// </summary>
    public class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect;
        [SerializeField] private Vector2 m_Pivot;
        [SerializeField] private float m_PixelsPerUnit = 100f;

        public Texture2D texture { get { return m_Texture; } }

        /// <summary>The sprite's area in its texture, in pixels.</summary>
        public Rect rect { get { return m_Rect; } }

        /// <summary>The pivot in pixels from the bottom-left of rect.</summary>
        public Vector2 pivot { get { return m_Pivot; } }

        public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
    }
}
