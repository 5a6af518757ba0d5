/*
 * When another collider enters this trigger, looks for a Vehicle on its attached rigidbody and, if
 * one is found, dispatches a VehicleHitEvent naming it.
 */
namespace Pelsara.LaneRacers.Gameplay
{
	using Events;
	using UnityEngine;

	public class VehicleCollider : BaseVehicleController
	{
		/// <summary>
		/// Called when other colliders touches this collider.
		/// </summary>
		private void OnTriggerEnter(Collider other)
		{
			if (other.attachedRigidbody == null)
			{
				return;
			}

			Vehicle victim = other.attachedRigidbody.GetComponent<Vehicle>();
			if (victim != null)
			{
				Vehicle.Dispatcher.Dispatch(this, new VehicleHitEvent(victim));
			}
		}
	}
}
