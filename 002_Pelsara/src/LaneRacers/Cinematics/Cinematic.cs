/*
 * Provides the shared lifecycle for every cinematic. Awake creates any visuals prefabs once, at
 * CinematicOffset, and hides them. Initialize injects services. Play activates the cinematic
 * camera, shows the visuals, stores the completion callback and starts a routine, either an
 * open-ended update or a timed one, depending on Loop. Each tick pushes fieldOfView to the camera
 * operator. Stop hides the visuals, stops the routine, invokes the callback once and clears the
 * per-play state. Subclasses supply the duration, the looping choice and the update type.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Time;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Gameplay.Camera;
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Cinematics
{
    public abstract class Cinematic : MonoBehaviour
    {
        [Inject]
        protected ITimeScaleController timeScaleController;

        [Inject]
        protected IEventTracker globalDispatcher;

        [Inject]
        protected CameraController cameraController;

        /// <summary>
        /// This is set by Play and cleared by Stop, so outside a play OnUpdate leaves the field of
        /// view alone.
        /// </summary>
        protected CinematicCameraOperator cameraOperator;

        /// <summary>
        /// This is read on every update, so changes made during a play take effect on the next
        /// tick.
        /// </summary>
        [SerializeField]
        [Range(0f, 180f)]
        protected float fieldOfView = 85f;

        [SerializeField]
        protected GameObject cameraPosition;

        [SerializeField]
        protected GameObject cameraLookAt;

        [SerializeField]
        protected GameObject[] visualsPrefabs;

        /// <summary>
        /// CinematicController reads UseOffset to decide whether the whole instance is placed at
        /// CinematicOffset in world space. The visuals spawned in Awake go to CinematicOffset
        /// whatever this flag says.
        /// </summary>
        [SerializeField]
        public bool UseOffset;

        [SerializeField]
        public Vector3 CinematicOffset;

        private GameObject[] visualsGameObjects;

        private Action cinematicCompletCallback;

        private Routine cinematicRoutine;

        public float GetFieldOfView()
        {
            return fieldOfView;
        }

        protected abstract float DurationInSeconds();

        protected abstract bool Loop();

        /// <summary>
        /// The visuals are not parented to the cinematic, so they keep their world position when
        /// the cinematic moves. They stay hidden until Play.
        /// </summary>
        protected virtual void Awake()
        {
            if (visualsPrefabs != null)
            {
                visualsGameObjects = new GameObject[visualsPrefabs.Length];
                for (int i = 0; i < visualsPrefabs.Length; ++i)
                {
                    visualsGameObjects[i] = Instantiate(visualsPrefabs[i]);
                    visualsGameObjects[i].transform.position = CinematicOffset;
                    visualsGameObjects[i].gameObject.SetActive(false);
                }
            }
        }

        public virtual void Initialize()
        {
            ServiceInjector.InjectInto(this);
        }

        /// <summary>
        /// The timer can be null (see the parameterless overload), so overrides must check it
        /// before reading it unless they only ever run through the timed path.
        /// </summary>
        protected virtual void OnUpdate(Timer timer)
        {
            if (cameraOperator != null)
            {
                cameraOperator.UpdateFieldOfView(fieldOfView);
            }
        }

        /// <summary>
        /// This passes null as the timer, so any update that arrives through this overload has no
        /// timing data.
        /// </summary>
        private void OnUpdate()
        {
            OnUpdate(null);
        }

        public virtual void Play(Action cinematicCompletCallback)
        {
            // The operator is kept so every tick can update its field of view; subclasses often
            // reactivate the camera to call Play on it.
            cameraOperator = ((CinematicCameraOperator) this.cameraController.ActivateCamera(CameraConfig.CinematicCameraConfig));

            if (visualsGameObjects != null)
            {
                for (int i = 0; i < visualsGameObjects.Length; ++i)
                {
                    visualsGameObjects[i].gameObject.SetActive(true);
                }
            }

            this.cinematicCompletCallback = cinematicCompletCallback;

            if (Loop())
            {
                // If the cinematic is infinite, so just update until cancelled.
                cinematicRoutine = Routine.Update(GetUpdateType(), OnUpdate);
            }
            else
            {
                // Otherwise, we have a specific duration.
                cinematicRoutine = Routine.UpdateSeconds(DurationInSeconds(), false, GetUpdateType(), OnUpdate, Stop);
            }
        }

        /// <summary>
        /// The default is end-of-frame updates; subclasses can override this, as FinishCinematic
        /// does to use fixed updates.
        /// </summary>
        protected virtual UpdateType GetUpdateType()
        {
            return UpdateType.EndOfFrame;
        }

        /// <summary>
        /// Stop can be called when nothing is playing: the routine and callback checks just skip.
        /// The callback is cleared after it is invoked, so a second Stop does not fire it again.
        /// Subclasses call this first, so the callback runs before their own camera and audio
        /// cleanup.
        /// </summary>
        public virtual void Stop()
        {
            if (visualsGameObjects != null)
            {
                for (int i = 0; i < visualsGameObjects.Length; ++i)
                {
                    visualsGameObjects[i].gameObject.SetActive(false);
                }
            }

            if (cinematicRoutine != null)
            {
                cinematicRoutine.Stop();
            }

            cinematicRoutine = null;

            if (cinematicCompletCallback != null)
            {
                cinematicCompletCallback();
            }

            cinematicCompletCallback = null;
            cameraOperator = null;
        }
    }
}
