using System;
using System.Collections;
using Pelsara.LaneRacers.Snapshots.Gameplay.Locations.Camera;
using Pelsara.LaneRacers.Snapshots.General;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Camera
{
    /// <summary>
    /// Moves the scene's <see cref="AspectCamera"/> between camera locations, and hands the view to
    /// an override camera (a full-screen snapshot stream) and back.
    /// </summary>
    public class CameraControllerService : AutoRegisterService<CameraControllerService>
    {
        [SerializeField]
        private AspectCamera aspectCamera;

        private AspectCamera overrideCamera;
        private Coroutine movement;

        /// <summary>
        /// True while an animated move runs; position groups leave the camera alone meanwhile.
        /// </summary>
        public bool IsMoving
        {
            get { return movement != null; }
        }

        /// <summary>
        /// Room moves stay in the room the camera is in, where the location's position group has
        /// already placed the pose, so the camera is set at once; other types play their
        /// <see cref="ICameraMovement"/>. onComplete runs when the move is done, or at its start if
        /// the movement does not wait for completion.
        /// </summary>
        public void MoveToCameraID(CameraID cameraID, CameraMovementType movementType, Action onComplete)
        {
            if (movementType == CameraMovementType.Room)
            {
                SetCameraInstantOnLocation(cameraID.CameraPosition);
                onComplete?.Invoke();
                return;
            }

            StopMovement();
            ICameraMovement cameraMovement = movementType.GetCameraMovement(aspectCamera, cameraID.CameraPosition);
            movement = StartCoroutine(Move(cameraMovement, cameraMovement.WaitForCompletion ? onComplete : null));
            if (!cameraMovement.WaitForCompletion)
            {
                onComplete?.Invoke();
            }
        }

        /// <summary>
        /// Puts the camera on the pose now, ending any running move.
        /// </summary>
        public void SetCameraInstantOnLocation(ICameraPosition cameraPosition)
        {
            StopMovement();
            cameraPosition.SetCameraOnThis(aspectCamera);
        }

        /// <summary>
        /// Shows the view through the given camera instead of the scene camera.
        /// </summary>
        public void SetOverrideCamera(AspectCamera camera)
        {
            overrideCamera = camera;
            aspectCamera.enabled = false;
            overrideCamera.enabled = true;
        }

        public void DisableCameraOverride()
        {
            if (overrideCamera != null)
            {
                overrideCamera.enabled = false;
                overrideCamera = null;
            }

            aspectCamera.enabled = true;
        }

        private IEnumerator Move(ICameraMovement cameraMovement, Action onComplete)
        {
            for (float time = 0; time < cameraMovement.Duration; time += Time.deltaTime)
            {
                cameraMovement.Update(cameraMovement.AnimationCurve.Evaluate(time / cameraMovement.Duration));
                yield return null;
            }

            cameraMovement.Update(cameraMovement.AnimationCurve.Evaluate(1));
            movement = null;
            onComplete?.Invoke();
        }

        private void StopMovement()
        {
            if (movement != null)
            {
                StopCoroutine(movement);
                movement = null;
            }
        }
    }
}
