// Stand-in for the Unity engine (UnityEngine.UI.LayoutElement, GridLayoutGroup,
// VerticalLayoutGroup, AspectRatioFitter, LayoutRebuilder): layout settings only. No layout is
// computed here; rects keep the sizes and positions that are set on them.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Layout sizes of one element.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
    }

    /// <summary>
    /// Lays children out in a grid of equal cells.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class GridLayoutGroup : UIBehaviour
    {
        [SerializeField] private Vector2 m_CellSize = new Vector2(100f, 100f);

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }
    }

    /// <summary>
    /// Lays children out in a column.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class VerticalLayoutGroup : UIBehaviour
    {
    }

    /// <summary>
    /// Keeps a rect at a width-to-height ratio.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class AspectRatioFitter : UIBehaviour
    {
        [SerializeField] private float m_AspectRatio = 1f;

        public float aspectRatio
        {
            get { return m_AspectRatio; }
            set { m_AspectRatio = value; }
        }
    }

    /// <summary>
    /// Rebuilds layouts.
    /// </summary>
    public class LayoutRebuilder
    {
        /// <summary>
        /// With no layout pending here, there is nothing to rebuild.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
