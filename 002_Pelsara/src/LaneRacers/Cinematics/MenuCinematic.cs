/*
 * Runs the looping menu backdrop that shows the player's character and vehicle. Initialize resets
 * the cinematic to the world origin facing forward. Play starts the camera operator created by the
 * base class, listens for the player vehicle being initialized and places the character and
 * vehicle on their pivots. The same placement runs again on each such event, so a newly
 * initialized vehicle is placed as well. Stop deactivates the camera and releases the listener.
 */
using DG.Tweening;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Camera;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.UI;
using FrameworkCore = Pelsara.Framework.Core;
using UnityEngine;

namespace Pelsara.LaneRacers.Cinematics
{
    public class MenuCinematic : Cinematic
    {
        [Inject]
        private IEventTracker eventTracker;

        [Inject]
        protected RaceController raceController;

        [SerializeField]
        private Transform characterPivot;

        [SerializeField]
        protected Transform carPivot;

        protected override float DurationInSeconds()
        {
            return 0f;
        }

        protected override bool Loop()
        {
            return true;
        }

        public override void Initialize()
        {
            base.Initialize();

            transform.position = Vector3.zero;
            transform.forward = Vector3.forward;
        }

        public override void Play(System.Action cinematicCompletCallback)
        {
            base.Play(cinematicCompletCallback);

            // This uses the operator stored by base.Play instead of activating the camera a second
            // time.
            cameraOperator.Play(cameraPosition, cameraLookAt, fieldOfView);

            // A new listener is registered on every Play; Stop removes it with ReleaseAll, so Stop
            // must run between plays to avoid duplicate callbacks.
            this.eventTracker.Listen<PlayerVehicleInitEvent>(OnVehicleInitEvent);

            this.PositionCharacter();
            PositionVehicle();
        }

        private void OnVehicleInitEvent(PlayerVehicleInitEvent data)
        {
            this.PositionCharacter();
            PositionVehicle();
        }

        /// <summary>
        /// A missing pivot skips this step, leaving the character wherever it is.
        /// </summary>
        protected void PositionCharacter()
        {
            if (characterPivot != null)
            {
                this.raceController.PlayerCharacter.AnimationController.PlayIdle(this.characterPivot);
            }
        }

        /// <summary>
        /// The vehicle is reparented without keeping its world position, then snapped to the
        /// pivot's origin and orientation. Stop does not reparent it back.
        /// </summary>
        protected void PositionVehicle()
        {
            if (carPivot != null)
            {
                raceController.PlayerVehicle.transform.SetParent(carPivot, false);
                raceController.PlayerVehicle.transform.localPosition = Vector3.zero;
                raceController.PlayerVehicle.transform.localRotation = Quaternion.identity;
            }
        }

        public override void Stop()
        {
            base.Stop();

            this.cameraController.DeactivateCamera(CameraConfig.CinematicCameraConfig);

            this.eventTracker.ReleaseAll(this);
        }
    }
}
