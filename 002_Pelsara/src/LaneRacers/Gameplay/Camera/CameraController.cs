/*
 * Manages a stack of camera operators that are created lazily from CameraConfig assets and drives
 * the scene camera from them once per LateUpdate. ActivateCamera and DeactivateCamera flip an
 * operator's IsActive flag. Only a change to the highest-Order active operator either switches
 * CurrentCameraOperator at once or queues an eased blend. LateUpdate updates the current and
 * blending operators, interpolates their outputs, and writes the result to the camera with a shake
 * offset added. Finishing or quitting a race clears the active state but keeps the created
 * operators for reuse.
 */
using DG.Tweening;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Utilities;
using Pelsara.LaneRacers.Cinematics;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.StateMachine.Game;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ease = Pelsara.Framework.Utilities.Ease;
using Random = UnityEngine.Random;

namespace Pelsara.LaneRacers.Gameplay.Camera
{
    public class CameraController : MonoBehaviour
    {

        [SerializeField] private UnityEngine.Camera camera;
        [SerializeField] private AspectRatioFov aspectRatioFov;

        [Inject] private GameStateMachine gameStateMachine;
        [Inject] public IEventTracker EventTracker { get; private set; }

        internal new UnityEngine.Camera Camera => camera;

        public BaseCameraOperator CurrentCameraOperator { get; private set; }

        private List<BaseCameraOperator> operators;
        private Dictionary<CameraConfig, BaseCameraOperator> configs;

        /// <summary>
        /// Pending blends, oldest first. Each entry blends from the result of the entries before it
        /// toward its own target operator.
        /// </summary>
        private List<CameraLerp> blendingQueue = new List<CameraLerp>();

        private float lastUpdateTime;

        private Vector3 shakeOffset;

        /// <summary>
        /// One queued blend toward an operator. time counts up by frame delta until it exceeds
        /// duration.
        /// </summary>
        [System.Serializable]
        private struct CameraLerp
        {
            public BaseCameraOperator to;
            public float duration;
            public float time;
            public Ease ease;

            public CameraLerp(BaseCameraOperator to, float duration, Ease ease)
            {
                this.to = to;
                this.duration = duration;
                this.time = 0;
                this.ease = ease;
            }

            /// <summary>
            /// Divides time by duration to get the blend fraction. duration is never zero here,
            /// because LerpToCamera is only reached when the lerp time is above float.Epsilon.
            /// </summary>
            public float GetLerpValue()
            {
                return EaseUtil.Evaluate(this.ease, this.time / this.duration);
            }
        }

        private Coroutine shakeRoutine;

        void Awake()
        {
            // Injection must run first, because gameStateMachine is used on the next lines.
            ServiceInjector.InjectInto(this);

            this.operators = new List<BaseCameraOperator>();
            this.configs = new Dictionary<CameraConfig, BaseCameraOperator>();

            gameStateMachine.GetTransition<FinishedRaceTransition>().OnStartTransitionEvent += OnRaceFinished;
            gameStateMachine.GetTransition<QuitRaceTransition>().OnStartTransitionEvent += OnRaceQuit;
        }

        private void OnDestroy()
        {
            // Covers the case where injection never ran, so there is nothing to unsubscribe.
            if (gameStateMachine == null)
            {
                return;
            }
            
            gameStateMachine.GetTransition<FinishedRaceTransition>().OnStartTransitionEvent -= OnRaceFinished;
            gameStateMachine.GetTransition<QuitRaceTransition>().OnStartTransitionEvent -= OnRaceQuit;
        }

        private void OnRaceFinished()
        {
            Clear();
        }

        private void OnRaceQuit()
        {
            Clear();
        }

        /// <summary>
        /// Marks every operator inactive but leaves them in operators and configs, so a later
        /// ActivateCamera reuses the same instances. Until then, LateUpdate logs the
        /// missing-operator warning every frame.
        /// </summary>
        private void Clear()
        {
            CurrentCameraOperator = null;
            blendingQueue.Clear();

            for (int i = 0; i < operators.Count; i++)
            {
                operators[i].IsActive = false;
            }
        }

        public BaseCameraOperator ActivateCamera(CameraConfig config)
        {
            return ActivateCamera(config, config.LerpTime);
        }

        /// <summary>
        /// Creates and registers the operator the first time a config is seen, then re-sorts the
        /// list so higher Order comes first.
        /// </summary>
        public BaseCameraOperator ActivateCamera(CameraConfig config, float lerpTime)
        {
            BaseCameraOperator cameraOperator;
            if (this.configs.TryGetValue(config, out cameraOperator) == false)
            {
                cameraOperator = config.InstatiateCameraOperator(this);
                this.configs.Add(config, cameraOperator);
                this.operators.Add(cameraOperator);
                this.operators.Sort();
            }

            ActivateCamera(cameraOperator, lerpTime);
            return cameraOperator;
        }

        /// <summary>
        /// Activating an operator below a higher active one only sets its flag. It takes over
        /// later, when the operators above it are deactivated. With no current operator, or a lerp
        /// time of about zero, it snaps instead of blending.
        /// </summary>
        private void ActivateCamera(BaseCameraOperator cameraOperator, float lerpTime)
        {
            cameraOperator.IsActive = true;
            if (GetHighestActiveCamera() == cameraOperator)
            {
                if (lerpTime > float.Epsilon && this.CurrentCameraOperator != null)
                {
                    LerpToCamera(cameraOperator, lerpTime);
                }
                else
                {
                    SetToCamera(cameraOperator);
                }
            }
        }

        /// <summary>
        /// Relies on the descending sort, so the first active entry found has the highest Order.
        /// Returns null when none are active.
        /// </summary>
        private BaseCameraOperator GetHighestActiveCamera()
        {
            for (int i = 0; i < this.operators.Count; i++)
            {
                if (this.operators[i].IsActive)
                {
                    return this.operators[i];
                }
            }

            return null;
        }

        public void DeactivateCamera(CameraConfig config)
        {
            BaseCameraOperator cameraOperator;
            if (this.configs.TryGetValue(config, out cameraOperator))
            {
                DeactivateCamera(cameraOperator);
            }
        }

        /// <summary>
        /// Compares the top operator before and after clearing the flag. Only a change of top
        /// operator moves the camera, blending by the new top's own LerpTime when that is positive.
        /// If nothing remains active, the current operator is kept.
        /// </summary>
        private void DeactivateCamera(BaseCameraOperator cameraOperator)
        {
            BaseCameraOperator prevOperator = GetHighestActiveCamera();
            cameraOperator.IsActive = false;
            BaseCameraOperator newOperator = GetHighestActiveCamera();

            if (prevOperator != newOperator && newOperator != null && newOperator.Config.LerpTime > float.Epsilon)
            {
                LerpToCamera(newOperator, newOperator.Config.LerpTime);
            }
            else if (prevOperator != newOperator && newOperator != null)
            {
                SetToCamera(newOperator);
            }
        }

        private void LerpToCamera(BaseCameraOperator cameraOperator, float lerpTime)
        {
            blendingQueue.Add(new CameraLerp(cameraOperator, lerpTime, cameraOperator.Config.Ease));
        }

        /// <summary>
        /// A snap discards any blend still in progress.
        /// </summary>
        private void SetToCamera(BaseCameraOperator cameraOperator)
        {
            this.CurrentCameraOperator = cameraOperator;
            blendingQueue.Clear();
        }

        /// <summary>
        /// Runs after gameplay updates so that operators read final vehicle positions for the
        /// frame.
        /// </summary>
        void LateUpdate()
        {
            if (operators.Count == 0)
            {
                // Keeps the timestamp fresh while no operators exist, so the first delta after
                // registration is one frame long rather than the whole idle time.
                lastUpdateTime = Time.time;
                return;
            }

            float delta = Time.time - lastUpdateTime;
            lastUpdateTime = Time.time;

            if (this.CurrentCameraOperator == null)
            {
                Debug.LogWarning("[CameraController] No CurrentCameraOperator available");
                return;
            }

            this.CurrentCameraOperator.Update(delta);

            if (blendingQueue.Count == 0)
            {
                UpdateCamera(this.CurrentCameraOperator);
            }
            else
            {
                Vector3 placement = this.CurrentCameraOperator.PlacementPosition;
                Vector3 lookAt = this.CurrentCameraOperator.LookAtPosition;
                Vector3 upVector = this.CurrentCameraOperator.UpVector;
                float fieldOfView = this.CurrentCameraOperator.FieldOfView;

                // Starts from the current operator and lerps toward each queued target in turn.
                // Only the newest entry advances its time, so earlier entries keep the fraction
                // they had reached.
                for (int i = 0; i < this.blendingQueue.Count; i++)
                {
                    CameraLerp lerp = this.blendingQueue[i];
                    if (i == blendingQueue.Count - 1)
                    {
                        // The check runs before time is added, so the switch lands one frame after
                        // time passes duration. For example, with duration 0.5 and delta 0.2, time
                        // goes 0.2, 0.4, 0.6 and the switch happens on the next frame.
                        if (lerp.time > lerp.duration)
                        {
                            this.blendingQueue.Clear();
                            this.CurrentCameraOperator = lerp.to;
                            lerp.to.Update(delta);
                            UpdateCamera(this.CurrentCameraOperator);
                            return;
                        }
                        else
                        {
                            lerp.time += delta;
                            this.blendingQueue[i] = lerp;
                        }
                    }

                    lerp.to.Update(delta);

                    float lerpValue = lerp.GetLerpValue();
                    placement = Vector3.Lerp(placement, lerp.to.PlacementPosition, lerpValue);
                    lookAt = Vector3.Lerp(lookAt, lerp.to.LookAtPosition, lerpValue);
                    upVector = Vector3.Lerp(upVector, lerp.to.UpVector, lerpValue);
                    fieldOfView = Mathf.Lerp(fieldOfView, lerp.to.FieldOfView, lerpValue);
                }

                UpdateCamera(placement, lookAt, upVector, fieldOfView);
            }            
        }

        public void UpdateCamera(BaseCameraOperator cameraOperator)
        {
            UpdateCamera(cameraOperator.PlacementPosition, cameraOperator.LookAtPosition, cameraOperator.UpVector, cameraOperator.FieldOfView);
        }

        /// <summary>
        /// The same shake offset moves both the position and the look-at point, so the camera
        /// shifts without turning.
        /// </summary>
        public void UpdateCamera(Vector3 placement, Vector3 lookAt, Vector3 upVector, float fieldOfView = 0.0f)
        {
            Camera.transform.position = placement + this.shakeOffset;
            Camera.transform.LookAt(lookAt + this.shakeOffset, upVector);

            this.aspectRatioFov.SetFov(fieldOfView);
        }

        public void ApplyCameraShake(float magnitude, float speed, float duration)
        {
            // Restarting replaces the running shake. The new coroutine sets shakeOffset in its
            // first step before yielding.
            if (this.shakeRoutine != null)
            {
                StopCoroutine(this.shakeRoutine);
            }

            this.shakeRoutine = StartCoroutine(ShakeRoutine(magnitude, speed, duration));
        }

        /// <summary>
        /// Fades the shake linearly over the duration. PerlinNoise is roughly in the range 0 to 1,
        /// so subtracting half the magnitude centres the offset. For example, with magnitude 2 at
        /// half of the duration, the damped magnitude is 1 and x and y lie about within ±0.5.
        /// </summary>
        public IEnumerator ShakeRoutine(float magnitude, float speed, float duration)
        {
            float elapsed = 0.0f;
            while (elapsed < duration)
            {
                float damperedMag = (1 - elapsed / duration) * magnitude;

                float x = Mathf.PerlinNoise(Time.time * speed, 0) * damperedMag - damperedMag / 2;
                float y = Mathf.PerlinNoise(0, Time.time * speed) * damperedMag - damperedMag / 2;

                this.shakeOffset = new Vector3(x, y);

                yield return null;
                elapsed += Time.deltaTime;
            }

            // Resets the offset only when the coroutine runs to its end.
            shakeOffset = Vector3.zero;
        }
    }

    [CreateAssetMenu(menuName = "Enum/Camera Configs")]
    public class CameraConfigs : Framework.Enums.Enum<CameraConfig>
    {

    }
}
