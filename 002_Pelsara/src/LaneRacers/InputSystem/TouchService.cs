/*
 * Turns pointer callbacks from registered UIInput components into higher-level touch events: touch
 * down, touch up, tap, drag and one four-way swipe per press. UIInput instances attach and detach
 * themselves through RegisterUIInput and UnregisterUIInput, and their pointer events then drive
 * the handlers here. A swipe fires once the distance from the press point exceeds a DPI-scaled
 * threshold, and a release within that threshold counts as a tap. NoSwipeInputDuration measures
 * play time since the last swipe and is reset when PlayState is entered.
 */
using Pelsara.Framework.Core.Disposables;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.StateMachine.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using CompositeDisposable = Pelsara.Framework.Core.Disposables.CompositeDisposable;

namespace Pelsara.LaneRacers.InputSystem
{
    public class TouchService : MonoBehaviour
    {
        [Inject]
        GameStateMachine stateMachine;
        [Inject]
        IEventTracker globalDispatcher;

        public delegate void OnTouchDelegate(Vector2 position);
        public delegate void OnSwipeDelegate(Vector2 direction);
        public delegate void OnSwipeDirectionDelegate(SwipeDirection direction);
        public delegate void OnDragDelegate(PointerEventData eventData);

        public event OnSwipeDirectionDelegate OnSwipeDirectionEvent;
        public event OnDragDelegate OnDragEvent;
        public event OnTouchDelegate OnTouchUpEvent;
        public event OnTouchDelegate OnTouchDownEvent;
        public event OnTouchDelegate OnTapEvent;

        float dragSensitivity;
        float swipeSensitivity;
        float bigSwipeSensitivity;
        /// <summary>
        /// Allows one swipe per press; it is cleared when OnDrag fires a swipe and set again on
        /// pointer up.
        /// </summary>
        bool canSwipe = true;
        bool canBigSwipe = true;

        [SerializeField]
        float referenceDPI = 200f;
        [SerializeField]
        float referenceThreshold = 10f;
        [SerializeField]
        float referenceThresholdBigSwipe = 80f;

        public float NoSwipeInputDuration { get; private set; }

        void Awake()
        {
            ServiceInjector.InjectInto(this);

            // Scales the pixel threshold to screen density: with referenceThreshold 10,
            // referenceDPI 200 and a 400 dpi screen the threshold is 10 * 400 / 200 = 20 pixels.
            dragSensitivity = referenceThreshold * Screen.dpi / referenceDPI;

            swipeSensitivity = dragSensitivity;
            bigSwipeSensitivity = referenceThresholdBigSwipe * Screen.dpi / referenceDPI;

            // This needs stateMachine to be set already, so the injection call above must come
            // first.
            var playState = stateMachine.GetState<PlayState>();
            playState.OnEnterEvent += OnPlayStateEnter;
        }

        public void RegisterUIInput(UIInput uiInput)
        {
            uiInput.OnPointerDownEvent += OnPointerDown;
            uiInput.OnPointerUpEvent += OnPointerUp;
            uiInput.OnDragEvent += OnDrag;
        }

        public void UnregisterUIInput(UIInput uiInput)
        {
            uiInput.OnPointerDownEvent -= OnPointerDown;
            uiInput.OnPointerUpEvent -= OnPointerUp;
            uiInput.OnDragEvent -= OnDrag;
        }

        void OnPlayStateEnter()
        {
            NoSwipeInputDuration = 0f;
        }

        void OnPointerDown(PointerEventData eventData)
        {
            DispatchOnTouchDownEvent(eventData.position);
        }

        void OnDrag(PointerEventData eventData)
        {
            // Press position minus current position, so the vector points opposite to the finger's
            // movement; DoSwipeDirection maps the signs with that in mind.
            Vector2 swipeDelta = eventData.pressPosition - eventData.position;

            // Drag listeners get every drag callback, both before and after a swipe has fired, and
            // before the swipe check runs.
            DispatchOnDragEvent(eventData);

            if (canSwipe && swipeDelta.magnitude > swipeSensitivity)
            {
                canSwipe = false;
                DoSwipeDirection(swipeDelta);
            }
        }

        void OnPointerUp(PointerEventData eventData)
        {
            Vector2 swipeDelta = eventData.pressPosition - eventData.position;

            DispatchOnTouchUpEvent(eventData.position);

            // This uses the total displacement at release, so a finger that moved away and came
            // back near the press point still produces a tap, even if a swipe fired during the
            // drag.
            if (swipeDelta.magnitude <= swipeSensitivity)
            {
                DispatchOnTapEvent(eventData.position);
            }

            canSwipe = true;
            canBigSwipe = true;
        }

        void Update()
        {
            // The timer only advances while PlayState is current, so time spent in other states is
            // not counted.
            if (!stateMachine.GetState<PlayState>().IsCurrentState)
            {
                return;
            }

            NoSwipeInputDuration += Time.deltaTime;
        }

        void DoSwipeDirection(Vector2 swipeDelta)
        {
            // The larger axis decides the direction, and equal magnitudes go to the vertical
            // branch. Example: delta (30, -10) means the finger moved 30 px left, so Left is sent.
            if (Mathf.Abs(swipeDelta.x) > Mathf.Abs(swipeDelta.y))
            {
                DispatchOnSwipeDirectionEvent(swipeDelta.x > 0 ? SwipeDirection.Left : SwipeDirection.Right);
            }
            else
            {
                // A negative y means the finger moved upward in screen coordinates, which gives
                // Up.
                DispatchOnSwipeDirectionEvent(swipeDelta.y < 0 ? SwipeDirection.Up : SwipeDirection.Down);
            }

            NoSwipeInputDuration = 0f;
        }

        /// <summary>
        /// Each Dispatch method checks for null because invoking an event that has no subscribers
        /// would throw.
        /// </summary>
        void DispatchOnTapEvent(Vector2 position)
        {
            if (OnTapEvent != null)
            {
                OnTapEvent(position);
            }
        }

        void DispatchOnDragEvent(PointerEventData eventData)
        {
            if (OnDragEvent != null)
            {
                OnDragEvent(eventData);
            }
        }

        void DispatchOnTouchUpEvent(Vector2 position)
        {
            if (OnTouchUpEvent != null)
            {
                OnTouchUpEvent(position);
            }
        }

        void DispatchOnTouchDownEvent(Vector2 position)
        {
            if (OnTouchDownEvent != null)
            {
                OnTouchDownEvent(position);
            }
        }

        void DispatchOnSwipeDirectionEvent(SwipeDirection swipeDirection)
        {
            if (OnSwipeDirectionEvent != null)
            {
                OnSwipeDirectionEvent(swipeDirection);
            }
        }
    }
}
