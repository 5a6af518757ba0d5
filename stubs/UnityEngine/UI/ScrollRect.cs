// Stand-in for the Unity engine (UnityEngine.UI.ScrollRect): scrolls a content rect inside a
// view rect. Normalized positions come from the two rects' bounds; the content glides by its
// velocity, slowing down, after each frame's updates. Dragging it is not handled.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A scroll view. Position 0 shows the content's left or bottom end, 1 its right or top end.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        /// <summary>
        /// The scroll event; its argument is the normalized position.
        /// </summary>
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        /// <summary>
        /// Velocity kept after one second of gliding.
        /// </summary>
        private const float DecelerationRate = 0.135f;

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private Vector2 m_Velocity;
        private Vector2 m_PrevContentPosition;
        private bool m_HasPrevContentPosition;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>
        /// Content speed in units per second.
        /// </summary>
        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        private RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; }
        }

        /// <summary>
        /// Moves the content by its velocity (time-scale independent) and slows it, then reports
        /// a content move since the last frame through onValueChanged.
        /// </summary>
        protected virtual void LateUpdate()
        {
            if (m_Content == null)
            {
                return;
            }

            if (m_Velocity != Vector2.zero)
            {
                float deltaTime = Time.unscaledDeltaTime;
                m_Content.anchoredPosition += m_Velocity * deltaTime;
                m_Velocity *= Mathf.Pow(DecelerationRate, deltaTime);
                if (m_Velocity.magnitude < 1f)
                {
                    m_Velocity = Vector2.zero;
                }
            }

            Vector2 position = m_Content.anchoredPosition;
            if (m_HasPrevContentPosition && position != m_PrevContentPosition)
            {
                m_OnValueChanged.Invoke(normalizedPosition);
            }

            m_PrevContentPosition = position;
            m_HasPrevContentPosition = true;
        }

        private float GetNormalizedPosition(int axis)
        {
            float viewMin, viewSize, contentMin, contentSize;
            if (!GetBounds(axis, out viewMin, out viewSize, out contentMin, out contentSize))
            {
                return 0f;
            }

            if (contentSize <= viewSize)
            {
                return viewMin > contentMin ? 1f : 0f;
            }

            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        /// <summary>
        /// Moves the content so that the given position shows, and stops its motion along that
        /// axis.
        /// </summary>
        private void SetNormalizedPosition(float value, int axis)
        {
            float viewMin, viewSize, contentMin, contentSize;
            if (!GetBounds(axis, out viewMin, out viewSize, out contentMin, out contentSize))
            {
                return;
            }

            float hiddenLength = contentSize - viewSize;
            float offset = viewMin - value * hiddenLength - contentMin;
            if (Mathf.Abs(offset) <= 0.01f)
            {
                return;
            }

            Vector2 position = m_Content.anchoredPosition;
            if (axis == 0)
            {
                position.x += offset;
                m_Velocity.x = 0f;
            }
            else
            {
                position.y += offset;
                m_Velocity.y = 0f;
            }

            m_Content.anchoredPosition = position;
        }

        /// <summary>
        /// The view's and the content's lower edge and size along an axis, in the view's space.
        /// </summary>
        private bool GetBounds(int axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize)
        {
            viewMin = viewSize = contentMin = contentSize = 0f;
            if (m_Content == null)
            {
                return false;
            }

            RectTransform view = viewRect;
            Rect viewBounds = view.rect;
            Rect contentRect = m_Content.rect;
            Vector3 min = view.InverseTransformPoint(m_Content.TransformPoint(new Vector3(contentRect.xMin, contentRect.yMin, 0f)));
            Vector3 max = view.InverseTransformPoint(m_Content.TransformPoint(new Vector3(contentRect.xMax, contentRect.yMax, 0f)));

            viewMin = axis == 0 ? viewBounds.xMin : viewBounds.yMin;
            viewSize = axis == 0 ? viewBounds.width : viewBounds.height;
            contentMin = axis == 0 ? Mathf.Min(min.x, max.x) : Mathf.Min(min.y, max.y);
            contentSize = axis == 0 ? Mathf.Abs(max.x - min.x) : Mathf.Abs(max.y - min.y);
            return true;
        }
    }
}
