/*
 * Connects each player vehicle's event dispatcher to the CameraController on the same object. When
 * a vehicle is initialised, it subscribes to add, remove and shake events and forwards them to
 * ActivateCamera, DeactivateCamera and ApplyCameraShake.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Camera
{
    [RequireComponent(typeof(CameraController))]
    public class VehicleCameraEventListener : MonoBehaviour
    {
        [Inject] private IEventTracker eventTracker;

        private CameraController controller;

        void Awake()
        {
            ServiceInjector.InjectInto(this);

            this.controller = GetComponent<CameraController>();

            eventTracker.Listen<PlayerVehicleInitEvent>(OnVehicleInitEvent);
            eventTracker.Listen<PlayerVehicleDisposedEvent>(OnVehicleDisposedEvent);
        }

        /// <summary>
        /// Passes this listener to the dispatcher's ReleaseAll when the vehicle goes away, pairing
        /// with the three Listen calls made at init.
        /// </summary>
        protected virtual void OnVehicleDisposedEvent(PlayerVehicleDisposedEvent data)
        {
            data.vehicle.Dispatcher.ReleaseAll(this);
        }

        protected virtual void OnVehicleInitEvent(PlayerVehicleInitEvent data)
        {
            data.vehicle.Dispatcher.Listen<CameraOperatorAddToStackEvent>(OnCameraAddToStack);
            data.vehicle.Dispatcher.Listen<CameraOperatorRemoveFromStackEvent>(OnCameraRemoveFromStack);
            data.vehicle.Dispatcher.Listen<CameraShakeEvent>(OnCameraShakeEvent);
        }

        private void OnCameraShakeEvent(CameraShakeEvent data)
        {
            controller.ApplyCameraShake(data.Magnitude, data.Speed, data.Duration);
        }

        private void OnCameraRemoveFromStack(CameraOperatorRemoveFromStackEvent data)
        {
            controller.DeactivateCamera(data.CameraConfig);
        }

        private void OnCameraAddToStack(CameraOperatorAddToStackEvent data)
        {
            controller.ActivateCamera(data.CameraConfig);
        }
    }
}
