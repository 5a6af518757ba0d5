// Stand-in for the Unity engine (TMPro, its TextMesh Pro package: TMP_Text, TextMeshProUGUI,
// TextMeshPro, TMP_InputField, TextAlignmentOptions): text, alignment, alpha and font material
// kept as state; nothing is laid out or drawn.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Where text sits in its rect; TopLeft is the default.
    /// </summary>
    public enum TextAlignmentOptions
    {
        TopLeft,
        TopRight,
        Left,
        Right,
        BottomLeft,
        BottomRight,
        BaselineLeft,
        BaselineRight,
        MidlineLeft,
        MidlineRight,
        CaplineLeft,
        CaplineRight
    }

    /// <summary>
    /// Base of the TextMesh Pro texts.
    /// </summary>
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] private string m_text = "";
        [SerializeField] private TextAlignmentOptions m_textAlignment;
        [SerializeField] private Material m_sharedMaterial;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public TextAlignmentOptions alignment
        {
            get { return m_textAlignment; }
            set { m_textAlignment = value; }
        }

        /// <summary>
        /// The alpha of color.
        /// </summary>
        public float alpha
        {
            get { return color.a; }
            set
            {
                Color c = color;
                c.a = value;
                color = c;
            }
        }

        /// <summary>
        /// The font material shared with other texts; setting it marks the material dirty.
        /// </summary>
        public virtual Material fontSharedMaterial
        {
            get { return m_sharedMaterial; }
            set
            {
                m_sharedMaterial = value;
                SetMaterialDirty();
            }
        }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }

    /// <summary>
    /// A TextMesh Pro text in the UI.
    /// </summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>
    /// A TextMesh Pro text in the world.
    /// </summary>
    public class TextMeshPro : TMP_Text
    {
    }

    /// <summary>
    /// A text entry field; every change of text invokes onValueChanged.
    /// </summary>
    public class TMP_InputField : Selectable
    {
        /// <summary>
        /// The text-changed event.
        /// </summary>
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string m_Text = "";
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public string text
        {
            get { return m_Text; }
            set
            {
                string newText = value ?? "";
                if (m_Text == newText)
                {
                    return;
                }

                m_Text = newText;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }
    }
}
