/*
 * Forwards the collider's enter and exit callbacks to the vehicle: it pushes the serialized camera
 * config onto the vehicle's camera stack on entry and removes that same config on exit.
 */
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Gameplay.Camera;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
	[RequireComponent(typeof(VehicleTrackCollider))]
	public class CameraTrackCollider : TrackObject
	{
		[SerializeField]
		private CameraConfig camera;

		private VehicleTrackCollider vehicleTrackCollider;

		private void Awake()
		{
			// RequireComponent makes sure this lookup finds a collider.
			vehicleTrackCollider = GetComponent<VehicleTrackCollider>();
			vehicleTrackCollider.OnVehicleEnterCallback += OnVehicleEnter;
			vehicleTrackCollider.OnVehicleExitCallback += OnVehicleExit;
		}

		private void OnVehicleEnter(Vehicle vehicle)
		{
			vehicle.DispatchCameraOperatorAddToStackEvent(camera);
		}

		private void OnVehicleExit(Vehicle vehicle)
		{
			vehicle.DispatchCameraOperatorRemoveFromStackEvent(camera);
		}
	}
}
