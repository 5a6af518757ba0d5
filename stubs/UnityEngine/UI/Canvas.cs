// Stand-in for the Unity engine (UnityEngine.Canvas, CanvasGroup, CanvasRenderer): canvas
// settings, group alpha and interactivity, and the material a UI element renders with.
namespace UnityEngine
{
    /// <summary>
    /// The root of a UI; it keeps its settings but draws nothing.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private Camera m_Camera;
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private bool m_OverrideSorting;
        [SerializeField] private float m_ScaleFactor = 1f;
        [SerializeField] private float m_ReferencePixelsPerUnit = 100f;

        public Camera worldCamera
        {
            get { return m_Camera; }
            set { m_Camera = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public bool overrideSorting
        {
            get { return m_OverrideSorting; }
            set { m_OverrideSorting = value; }
        }

        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = value; }
        }

        public float referencePixelsPerUnit
        {
            get { return m_ReferencePixelsPerUnit; }
            set { m_ReferencePixelsPerUnit = value; }
        }

        /// <summary>
        /// Canvases here are never behind, so there is nothing to bring up to date.
        /// </summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    /// <summary>
    /// Alpha and input settings for a UI subtree: Graphic.Raycast honours blocksRaycasts and
    /// Selectable.IsInteractable honours interactable.
    /// </summary>
    public sealed class CanvasGroup : Component
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = value; }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }
    }

    /// <summary>
    /// Holds the material its Graphic hands it.
    /// </summary>
    public sealed class CanvasRenderer : Component
    {
        internal Material material;

        public Material GetMaterial()
        {
            return material;
        }

        /// <summary>
        /// The stand-in keeps one material; the index is not used.
        /// </summary>
        public void SetMaterial(Material material, int index)
        {
            this.material = material;
        }
    }
}
