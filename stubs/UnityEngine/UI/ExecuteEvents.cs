// Stand-in for the Unity engine (UnityEngine.EventSystems.ExecuteEvents): sends an event to the
// handlers on a GameObject, or on the first object up its parents that has one.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Sends event data to a handler interface.
    /// </summary>
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } =
            (handler, eventData) => handler.OnPointerDown(ValidateEventData<PointerEventData>(eventData));

        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } =
            (handler, eventData) => handler.OnPointerUp(ValidateEventData<PointerEventData>(eventData));

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } =
            (handler, eventData) => handler.OnPointerClick(ValidateEventData<PointerEventData>(eventData));

        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } =
            (handler, eventData) => handler.OnBeginDrag(ValidateEventData<PointerEventData>(eventData));

        public static EventFunction<IDragHandler> dragHandler { get; } =
            (handler, eventData) => handler.OnDrag(ValidateEventData<PointerEventData>(eventData));

        public static EventFunction<IEndDragHandler> endDragHandler { get; } =
            (handler, eventData) => handler.OnEndDrag(ValidateEventData<PointerEventData>(eventData));

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            if (!(data is T result))
            {
                throw new ArgumentException("Invalid type: " + data?.GetType() + " passed to event expecting " + typeof(T));
            }

            return result;
        }

        /// <summary>
        /// Calls every active and enabled handler on the target. A handler that throws is logged
        /// and the rest still run. Returns whether any handler was called.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor)
            where T : IEventSystemHandler
        {
            List<T> handlers = GetHandlers<T>(target);
            foreach (T handler in handlers)
            {
                try
                {
                    functor(handler, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            return handlers.Count > 0;
        }

        /// <summary>
        /// Executes on the root or the nearest parent that handles the event, and returns that
        /// object (null when none does).
        /// </summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction)
            where T : IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(root);
            if (handler != null)
            {
                Execute(handler, eventData, callbackFunction);
            }

            return handler;
        }

        /// <summary>
        /// The root or the nearest parent with an active handler of T, or null.
        /// </summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            if (root == null)
            {
                return null;
            }

            for (Transform t = root.transform; t != null; t = t.parent)
            {
                if (GetHandlers<T>(t.gameObject).Count > 0)
                {
                    return t.gameObject;
                }
            }

            return null;
        }

        private static List<T> GetHandlers<T>(GameObject target) where T : IEventSystemHandler
        {
            List<T> handlers = new List<T>();
            if (target == null || !target.activeInHierarchy)
            {
                return handlers;
            }

            foreach (Component component in target.GetComponents<Component>())
            {
                // A disabled behaviour does not receive events; other components always do.
                if (component is T handler && (!(component is Behaviour behaviour) || behaviour.isActiveAndEnabled))
                {
                    handlers.Add(handler);
                }
            }

            return handlers;
        }
    }
}
