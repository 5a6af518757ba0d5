/*
 * Runs the character-choice scene as a looping cinematic with no end time. Initialize builds the
 * two characters from their data at their pivots and takes an arrow from the pool. Play puts the
 * camera anchors at the default framing and starts the cinematic camera. SelectMale and
 * SelectFemale then tween the camera anchors toward one character, enlarge that character, shrink
 * the other and move the arrow over the chosen one. Stop destroys the characters, releases the
 * camera and event listeners, and returns the arrow to the pool, so Initialize must have run
 * first.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Gameplay.Camera;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.Metagame;
using Pelsara.Pooling;
using DG.Tweening;
using UnityEngine;

namespace Pelsara.LaneRacers.Cinematics
{
    public class ChooseCharacterCinematic : Cinematic
    {
        [Inject]
        private IEventTracker eventTracker;

        [Inject]
        private CharacterFactory characterFactory;

        [SerializeField]
        private CharacterData maleConfig;

        [SerializeField]
        private CharacterData femaleConfig;

        [SerializeField]
        private Color glowColor;

        [SerializeField]
        private Transform malePivot;

        [SerializeField]
        private Transform femalePivot;

        [SerializeField]
        private GameObject defaultCameraPosition;

        [SerializeField]
        private GameObject maleCameraPosition;

        [SerializeField]
        private GameObject femaleCameraPosition;

        [SerializeField]
        private GameObject defaultCameraTarget;

        [SerializeField]
        private GameObject maleCameraTarget;

        [SerializeField]
        private GameObject femaleCameraTarget;

        [SerializeField]
        private GameObject arrowPrefab;

        [SerializeField]
        private Transform maleArrowPivot;

        [SerializeField]
        private Transform femaleArrowPivot;

        private Character maleCharacter;
        private Character femaleCharacter;

        private GameObject arrowInstance;

        /// <summary>
        /// The camera anchor moves and the character scale tweens share this duration, so they
        /// start and finish together.
        /// </summary>
        private static float CAMERA_MOVE_DURATION_SECONDS = 0.4f;

        /// <summary>
        /// This value goes unused because Loop returns true, and the base class then updates
        /// without a time limit.
        /// </summary>
        protected override float DurationInSeconds()
        {
            return 0f;
        }

        protected override bool Loop()
        {
            return true;
        }

        /// <summary>
        /// base.Initialize injects the services, so characterFactory is only usable after that
        /// call. Each call makes a new pair of characters and spawns a new arrow, overwriting the
        /// previous references, so Stop tears down only the most recent set.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            maleCharacter = characterFactory.CreateCharacter(maleConfig);
            maleCharacter.transform.position = malePivot.position;
            maleCharacter.transform.rotation = malePivot.rotation;

            femaleCharacter = characterFactory.CreateCharacter(femaleConfig);
            femaleCharacter.transform.position = femalePivot.position;
            femaleCharacter.transform.rotation = femalePivot.rotation;

            this.arrowInstance = SimplePool.Spawn(arrowPrefab);
        }

        public override void Play(System.Action cinematicCompletCallback)
        {
            base.Play(cinematicCompletCallback);

            // The anchors are reset before the camera is played, so every play starts from the
            // default framing whatever was selected last time.
            cameraPosition.transform.position = defaultCameraPosition.transform.position;
            cameraLookAt.transform.position = defaultCameraTarget.transform.position;

            // base.Play has already activated this camera; it is activated again here so the
            // anchors just placed can be handed to the operator.
            var cameraOperator = (CinematicCameraOperator) this.cameraController.ActivateCamera(CameraConfig.CinematicCameraConfig);
            cameraOperator.Play(cameraPosition, cameraLookAt, fieldOfView);
        }

        public override void Stop()
        {
            base.Stop();

            // The characters are destroyed outright rather than returned to a pool, so the next
            // Initialize has to create new ones.
            Destroy(maleCharacter.gameObject);
            Destroy(femaleCharacter.gameObject);

            this.cameraController.DeactivateCamera(CameraConfig.CinematicCameraConfig);

            this.eventTracker.ReleaseAll(this);

            SimplePool.Despawn(this.arrowInstance);
        }

        /// <summary>
        /// Selecting a character sets it to 1.2 scale and returns the other to 1. Switching back
        /// and forth therefore swaps the emphasis instead of compounding it. The arrow jumps into
        /// place without a tween.
        /// </summary>
        public void SelectMale()
        {
            cameraPosition.transform.DOMove(maleCameraPosition.transform.position, CAMERA_MOVE_DURATION_SECONDS);
            cameraLookAt.transform.DOMove(maleCameraTarget.transform.position, CAMERA_MOVE_DURATION_SECONDS);

            maleCharacter.transform.DOScale(1.2f, CAMERA_MOVE_DURATION_SECONDS).SetEase(Ease.InOutSine);
            femaleCharacter.transform.DOScale(1f, CAMERA_MOVE_DURATION_SECONDS).SetEase(Ease.InOutSine);

            this.arrowInstance.transform.position = this.maleArrowPivot.position;
        }

        public void SelectFemale()
        {
            cameraPosition.transform.DOMove(femaleCameraPosition.transform.position, CAMERA_MOVE_DURATION_SECONDS);
            cameraLookAt.transform.DOMove(femaleCameraTarget.transform.position, CAMERA_MOVE_DURATION_SECONDS);

            maleCharacter.transform.DOScale(1f, CAMERA_MOVE_DURATION_SECONDS).SetEase(Ease.InOutSine);
            femaleCharacter.transform.DOScale(1.2f, CAMERA_MOVE_DURATION_SECONDS).SetEase(Ease.InOutSine);

            this.arrowInstance.transform.position = this.femaleArrowPivot.position;
        }
    }
}
