/*
 * Counts laps and reports the player's finish. Awake injects the services and subscribes to the
 * sibling VehicleTrackCollider's enter callback, and OnDestroy removes that subscription. Each
 * vehicle that enters the collider advances its own lap counter, but only the player's vehicle
 * drives the game state machine.
 */
namespace Pelsara.LaneRacers.Gameplay
{
	using Framework.Core.ServiceLocator;
	using LaneRacers.StateMachine.Game;

	using PlayerSaveData;
	using UnityEngine;
    using Blocks;

    [RequireComponent(typeof (VehicleTrackCollider))]
	public class FinishLine : TrackObject
	{
		[Inject]
		private GameStateMachine stateMachine;
		[Inject]
		private BasePlayerDataService playerDataService;

        private VehicleTrackCollider vehicleTrackCollider;
        private int vehiclesCrossed;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
            this.vehicleTrackCollider = base.GetComponent<VehicleTrackCollider>();
            this.vehicleTrackCollider.OnVehicleEnterCallback += new System.Action<Vehicle>(this.OnVehicleEnter);
        }

		private void OnVehicleEnter(Vehicle vehicle)
		{
            // Every vehicle, AI or player, gets its lap increment before the player check below.
            vehicle.RaceController.CurrentLap++;
            if (!vehicle.IsPlayer())
            {
                return;
            }
            // Fires on every player crossing, not only on the last lap.
            this.stateMachine.DoTransition<PlayerCrossedFinishLineTransition>();
		}

		private void OnDestroy()
		{
            this.vehicleTrackCollider.OnVehicleEnterCallback -= new System.Action<Vehicle>(this.OnVehicleEnter);
        }
	}
}
