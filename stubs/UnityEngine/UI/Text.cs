// Stand-in for the Unity engine (UnityEngine.UI.Text): a UI text's string, font and alignment.
namespace UnityEngine.UI
{
    /// <summary>
    /// A UI text label.
    /// </summary>
    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private Font m_Font;
        [SerializeField] private TextAnchor m_Alignment;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }
    }
}
