// Stand-in for the Unity engine (UnityEngine.UI.Image, RawImage): a sprite or texture shown in
// the UI, with its native size worked out from the art.
namespace UnityEngine.UI
{
    /// <summary>
    /// Shows a sprite.
    /// </summary>
    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private bool m_PreserveAspect;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public bool preserveAspect
        {
            get { return m_PreserveAspect; }
            set { m_PreserveAspect = value; }
        }

        /// <summary>
        /// Sprite pixels per UI unit: the sprite's pixels per unit over the canvas's reference
        /// (100 each when missing).
        /// </summary>
        public float pixelsPerUnit
        {
            get
            {
                float spritePixelsPerUnit = sprite != null ? sprite.pixelsPerUnit : 100f;
                Canvas parentCanvas = canvas;
                float referencePixelsPerUnit = parentCanvas != null ? parentCanvas.referencePixelsPerUnit : 100f;
                return spritePixelsPerUnit / referencePixelsPerUnit;
            }
        }

        /// <summary>
        /// Sizes the rect to the sprite's pixels divided by pixelsPerUnit, anchored at one point.
        /// </summary>
        public override void SetNativeSize()
        {
            if (sprite == null)
            {
                return;
            }

            Rect spriteRect = sprite.rect;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(spriteRect.width / pixelsPerUnit, spriteRect.height / pixelsPerUnit);
        }
    }

    /// <summary>
    /// Shows a texture.
    /// </summary>
    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        /// <summary>
        /// Setting a different texture marks the material dirty.
        /// </summary>
        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture == value)
                {
                    return;
                }

                m_Texture = value;
                SetMaterialDirty();
            }
        }

        /// <summary>
        /// Sizes the rect to the texture's pixels, anchored at one point.
        /// </summary>
        public override void SetNativeSize()
        {
            if (texture == null)
            {
                return;
            }

            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
        }
    }
}
