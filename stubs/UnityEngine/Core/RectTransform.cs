// Stand-in for the Unity engine (UnityEngine.RectTransform): a Transform with anchors, pivot and size
// for UI. No layout pass runs; rect and anchoredPosition are worked out from the parent's rect.
namespace UnityEngine
{
    /// <summary>
    /// The transform of a UI element: a rectangle placed by anchors relative to its parent's rectangle.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        /// <summary>The rectangle in local space: its size follows the anchors in the parent's rect.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = m_SizeDelta + Vector2.Scale(ParentRect.size, m_AnchorMax - m_AnchorMin);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        private Rect ParentRect
        {
            get { return m_Parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f); }
        }

        /// <summary>Where the pivot sits relative to the anchors, in the parent's local space.</summary>
        private Vector2 AnchorReference
        {
            get
            {
                Rect p = ParentRect;
                Vector2 anchor = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
                return p.min + Vector2.Scale(p.size, anchor);
            }
        }

        public Vector2 anchoredPosition
        {
            get { return (Vector2)m_LocalPosition - AnchorReference; }
            set
            {
                Vector2 local = value + AnchorReference;
                localPosition = new Vector3(local.x, local.y, m_LocalPosition.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, m_LocalPosition.z); }
            set { anchoredPosition = value; localPosition = new Vector3(m_LocalPosition.x, m_LocalPosition.y, value.z); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; MarkChanged(); }
        }

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { Vector2 a = anchoredPosition; m_AnchorMin = value; anchoredPosition = a; }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { Vector2 a = anchoredPosition; m_AnchorMax = value; anchoredPosition = a; }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { Vector2 a = anchoredPosition; m_Pivot = value; anchoredPosition = a; }
        }

        /// <summary>The rect's corners in world space: bottom left, top left, top right, bottom right.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }

        /// <summary>Copies the rect values (for Instantiate).</summary>
        internal void CopyRectFrom(RectTransform other)
        {
            m_AnchorMin = other.m_AnchorMin;
            m_AnchorMax = other.m_AnchorMax;
            m_Pivot = other.m_Pivot;
            m_SizeDelta = other.m_SizeDelta;
        }
    }
}
