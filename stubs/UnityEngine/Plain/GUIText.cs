// Stand-in for the Unity engine (UnityEngine.GUIText, TextAnchor, TextAlignment): the legacy screen text keeps its
// values (nothing is drawn headless).
namespace UnityEngine
{
    /// <summary>
    /// Where text sits in its box.
    /// </summary>
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    /// <summary>
    /// How lines of text line up with each other.
    /// </summary>
    public enum TextAlignment
    {
        Left,
        Center,
        Right
    }

    /// <summary>
    /// Legacy text shown on the screen at its transform's viewport position.
    /// </summary>
    public sealed class GUIText : Behaviour
    {
        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private TextAnchor m_Anchor;
        [SerializeField] private TextAlignment m_Alignment;
        [SerializeField] private Vector2 m_PixelOffset;
        [SerializeField] private int m_FontSize;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public TextAnchor anchor
        {
            get { return m_Anchor; }
            set { m_Anchor = value; }
        }

        public TextAlignment alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        public Vector2 pixelOffset
        {
            get { return m_PixelOffset; }
            set { m_PixelOffset = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }
}
