// Stand-in for the Unity engine (UnityEngine.UI.CanvasScaler): sets the Canvas's scale factor
// and reference pixels per unit each frame, from the screen size when scaling with it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Scales the UI of its Canvas.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        /// <summary>
        /// How the scale factor is chosen.
        /// </summary>
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize
        }

        [SerializeField] private ScaleMode m_UiScaleMode;
        [SerializeField] protected float m_ScaleFactor = 1f;
        [SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        [SerializeField] protected float m_MatchWidthOrHeight;
        [SerializeField] protected float m_ReferencePixelsPerUnit = 100f;

        private Canvas m_Canvas;

        protected virtual void Update()
        {
            Handle();
        }

        protected virtual void Handle()
        {
            if (m_UiScaleMode == ScaleMode.ScaleWithScreenSize)
            {
                HandleScaleWithScreenSize();
            }
            else
            {
                SetScaleFactor(m_ScaleFactor);
                SetReferencePixelsPerUnit(m_ReferencePixelsPerUnit);
            }
        }

        /// <summary>
        /// Blends the width and height ratios of screen to reference resolution in log space:
        /// match 0 follows the width, 1 the height.
        /// </summary>
        protected virtual void HandleScaleWithScreenSize()
        {
            float logWidth = Mathf.Log(Screen.width / m_ReferenceResolution.x, 2);
            float logHeight = Mathf.Log(Screen.height / m_ReferenceResolution.y, 2);
            float logWeighted = Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight);
            SetScaleFactor(Mathf.Pow(2, logWeighted));
            SetReferencePixelsPerUnit(m_ReferencePixelsPerUnit);
        }

        protected void SetScaleFactor(float scaleFactor)
        {
            CanvasComponent.scaleFactor = scaleFactor;
        }

        protected void SetReferencePixelsPerUnit(float referencePixelsPerUnit)
        {
            CanvasComponent.referencePixelsPerUnit = referencePixelsPerUnit;
        }

        private Canvas CanvasComponent
        {
            get { return m_Canvas != null ? m_Canvas : (m_Canvas = GetComponent<Canvas>()); }
        }
    }
}
