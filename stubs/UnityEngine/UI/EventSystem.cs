// Stand-in for the Unity engine (UnityEngine.EventSystems: UIBehaviour, EventSystem, event data
// and the pointer and drag handler interfaces). Nothing raycasts here: the host delivers pointer
// events to named objects through ExecuteEvents, and typed text to the selected object.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Base of the UI components; subclasses override the lifecycle messages.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    /// <summary>
    /// The scene's event system; the most recently enabled one is current.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        /// <summary>The object that holds the keyboard focus (set by Selectable.Select).</summary>
        internal GameObject m_CurrentSelected;

        public static EventSystem current { get; private set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            current = this;
        }

        protected override void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }

            base.OnDisable();
        }
    }

    /// <summary>
    /// Data passed to an event handler.
    /// </summary>
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    /// <summary>
    /// A pointer press, release, click or drag, in screen pixels.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left,
            Right,
            Middle
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }

        public Vector2 pressPosition { get; set; }

        /// <summary>
        /// Movement since the last drag event.
        /// </summary>
        public Vector2 delta { get; set; }

        public bool dragging { get; set; }

        public InputButton button { get; set; }
    }

    /// <summary>
    /// Marks the interfaces ExecuteEvents sends to.
    /// </summary>
    public interface IEventSystemHandler
    {
    }

    /// <summary>
    /// Receives pointer presses.
    /// </summary>
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    /// <summary>
    /// Receives pointer releases.
    /// </summary>
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    /// <summary>
    /// Receives clicks (press and release on the same object).
    /// </summary>
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    /// <summary>
    /// Receives the start of a drag.
    /// </summary>
    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    /// <summary>
    /// Receives each step of a drag.
    /// </summary>
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    /// <summary>
    /// Receives the end of a drag.
    /// </summary>
    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
