/*
 * Runs a looping cinematic whose only behaviour is camera framing. Play activates the cinematic
 * camera and plays it with the configured anchors and field of view. Stop deactivates that camera
 * and releases every event listener this instance registered, after the base class has run its
 * completion callback.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Gameplay.Camera;
using Pelsara.LaneRacers.Gameplay.Characters;
using UnityEngine;

namespace Pelsara.LaneRacers.Cinematics
{
    public class CupCinematic : Cinematic
    {
        [Inject]
        private IEventTracker eventTracker;

        [Inject]
        private CharacterFactory characterFactory;

        protected override float DurationInSeconds()
        {
            return 0f;
        }

        protected override bool Loop()
        {
            return true;
        }

        public override void Play(System.Action cinematicCompletCallback)
        {
            base.Play(cinematicCompletCallback);

            // This reactivates the camera that base.Play already activated, so the operator can be
            // started with this cinematic's anchors.
            var cameraOperator = (CinematicCameraOperator) this.cameraController.ActivateCamera(CameraConfig.CinematicCameraConfig);
            cameraOperator.Play(cameraPosition, cameraLookAt, fieldOfView);
        }

        public override void Stop()
        {
            base.Stop();
            this.cameraController.DeactivateCamera(CameraConfig.CinematicCameraConfig);

            this.eventTracker.ReleaseAll(this);
        }
    }
}
