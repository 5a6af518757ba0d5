/*
 * Spins the object about its up axis in response to horizontal touch drags, then lets it coast
 * with decaying speed before returning to an idle mode. OnEnable subscribes to TouchService and
 * starts the default mode. A touch down stops any coroutine, a drag rotates directly and records a
 * velocity, and a touch up starts the coasting coroutine, which ends by restarting the default
 * mode. Only one routine runs at a time, because each start first stops every coroutine on this
 * behaviour.
 */
using System.Collections;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.InputSystem;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.LaneRacers.UI
{
    public class LiveObjectPreview : MonoBehaviour
    {
        /// <summary>
        /// A drag is ignored if its vertical delta exceeds this many units or it moves more
        /// vertically than horizontally.
        /// </summary>
        private const float Y_SENSITIVITY = 25f;
        [SerializeField]
        private float rotationSpeed = 45;
        [SerializeField]
        private float dragSpeed = 1;
        [SerializeField]
        private float dragFriction = 50;
        [SerializeField]
        private float rotateDelay = 3;
        [SerializeField]
        private RotateMode defaultMode;

        private float dragVelocity;
        private float lastTimeStamp;
        private YieldInstruction waitForEndOfFrame = new WaitForEndOfFrame();
        /// <summary>
        /// Sign applied to rotations: a rightward drag (positive x delta) gives -1. The idle Rotate
        /// mode keeps the last drag's direction.
        /// </summary>
        private int dragDirection = 1;

        [Inject]
        private TouchService touchService;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        private void OnEnable()
        {
            // Resetting here makes the first drag after enabling measure its time gap from the
            // enable, not from before the disable.
            this.lastTimeStamp = Time.time;
            this.touchService.OnDragEvent += this.OnDragEvent;
            this.touchService.OnTouchDownEvent += this.OnTouchStartEvent;
            this.touchService.OnTouchUpEvent += this.OnTouchEndEvent;

            this.StartDefaultMode();
        }

        private void OnDisable()
        {
            this.touchService.OnDragEvent -= this.OnDragEvent;
            this.touchService.OnTouchDownEvent -= this.OnTouchStartEvent;
            this.touchService.OnTouchUpEvent -= this.OnTouchEndEvent;

            this.StopCurrentRoutine();
        }

        private void OnTouchStartEvent(Vector2 position)
        {
            this.StopCurrentRoutine();
        }

        private void OnTouchEndEvent(Vector2 position)
        {
            this.StartCurrentRoutine(this.DragVelocityEnumerator());
        }

        private void OnDragEvent(PointerEventData eventData)
        {
            float xDelta = Mathf.Abs(eventData.delta.x);
            if (xDelta < Mathf.Abs(eventData.delta.y) ||
                Mathf.Abs(eventData.delta.y) > Y_SENSITIVITY)
            {
                return;
            }

            float lastTime = this.lastTimeStamp;
            this.lastTimeStamp = Time.time;
            // Two drag events in the same frame give a zero time gap, so the velocity then falls
            // back to the floor set by the Max below, which does not cap it.
            float elapsed = this.lastTimeStamp - lastTime;
            this.dragVelocity = elapsed > 0f ? xDelta * this.dragSpeed / elapsed : 0f;
            // Floors the velocity at dragSpeed * xDelta. For example, xDelta 10, dragSpeed 1 and a
            // 0.5 s gap give 20 per second against a floor of 10, so 20.
            this.dragVelocity = Mathf.Max(this.dragSpeed * xDelta, this.dragVelocity);
            this.dragDirection = eventData.delta.x > 0 ? -1 : 1;
            // The direct rotation uses this event's delta; the stored velocity is only used after
            // release.
            this.transform.Rotate(this.transform.up, xDelta * this.dragSpeed * this.dragDirection);
        }

        private void StartDefaultMode()
        {
            // Any other mode leaves the object still until the next touch.
            if (this.defaultMode == RotateMode.Rotate)
            {
                this.StartCurrentRoutine(RotateEnumerator());
            }
            else if (this.defaultMode == RotateMode.SnapBack)
            {
                this.StartCurrentRoutine(SnapBackEnumerator());
            }
        }

        private IEnumerator RotateEnumerator()
        {
            yield return new WaitForSeconds(this.rotateDelay);
            while (true)
            {
                this.transform.Rotate(this.transform.up, this.rotationSpeed * Time.deltaTime * this.dragDirection);
                yield return this.waitForEndOfFrame;
            }
        }

        private IEnumerator SnapBackEnumerator()
        {
            yield return new WaitForSeconds(this.rotateDelay);
            float step;
            while (true)
            {
                step = this.rotationSpeed * Time.deltaTime;
                // Turns at most rotationSpeed degrees per second toward identity; for example, 45
                // at 60 fps is about 0.75 degrees per frame. The loop keeps running at identity
                // until stopped.
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.identity, step);
                yield return this.waitForEndOfFrame;
            }
        }

        private IEnumerator DragVelocityEnumerator()
        {
            while (this.dragVelocity > 0)
            {
                this.transform.Rotate(this.transform.up, this.dragVelocity * this.dragDirection * Time.deltaTime);
                // Deceleration is at least dragFriction, or twice the current speed if that is
                // larger. Velocity 100 with friction 50 gives 200 per second, about 3.2 lost in a
                // 0.016 s frame. The loop ends once velocity is zero or below, then the default
                // mode resumes.
                float friction = Mathf.Max(this.dragFriction, this.dragVelocity * 2f);
                this.dragVelocity -= friction * Time.deltaTime;
                yield return this.waitForEndOfFrame;
            }
            this.StartDefaultMode();
        }

        private void StartCurrentRoutine(IEnumerator enumerator)
        {
            this.StopCurrentRoutine();
            this.StartCoroutine(enumerator);
        }

        private void StopCurrentRoutine()
        {
            // StopAllCoroutines stops every coroutine on this MonoBehaviour, not only the one
            // started last.
            this.StopAllCoroutines();
        }
    }
}
