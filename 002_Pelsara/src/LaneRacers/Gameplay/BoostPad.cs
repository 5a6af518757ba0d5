/*
 * Reacts to vehicles entering this object's collider. Every vehicle gets a turbo-pad hit event on
 * its own dispatcher. Only the player vehicle also spawns a pooled activation effect and plays the
 * pad's animation. Awake subscribes to the collider callback, and OnDestroy removes that
 * subscription.
 */
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Effects;
using Pelsara.LaneRacers.Events;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
	[RequireComponent(typeof(VehicleTrackCollider))]
	public class BoostPad : TrackObject
	{
		[SerializeField]
		private Animation activateAnimation;

		[SerializeField]
		private EffectController activateEffectPrefab;

		private VehicleTrackCollider vehicleTrackCollider;

		private void Awake()
		{
			Framework.Core.ServiceLocator.ServiceInjector.InjectInto(this);

			vehicleTrackCollider = GetComponent<VehicleTrackCollider>();
			vehicleTrackCollider.OnVehicleEnterCallback += OnVehicleEnter;
		}

		private void OnVehicleEnter(Vehicle vehicle)
		{
			vehicle.Dispatcher.Dispatch(this, new VehicleHitTurboPadEvent() { BoostPad = this});

			if(vehicle.IsPlayer())
			{
                var effectController = SimplePool.Spawn(activateEffectPrefab);
                effectController.Play(vehicle.gameObject);
				activateAnimation.Play();
			}
		}

		private void OnDestroy()
		{
			vehicleTrackCollider.OnVehicleEnterCallback -= OnVehicleEnter;
		}
	}
}
