/*
 * Daily counter challenge that adds one for each ramp or turbo pad the player's vehicle hits. Both
 * events feed one shared count: 2 ramps and 1 pad make 3.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    [CreateAssetMenu(menuName = "DailyChallenges/SpeedpadOrRampCounterChallenge")]
    public class SpeedpadOrRampCounterChallenge : InRaceCounterChallenge
    { 
        protected override void AddListeners(Vehicle vehicle)
        {
            vehicle.Dispatcher.Listen<VehicleHitRampEvent>(OnVehicleHitRampEvent);
            vehicle.Dispatcher.Listen<VehicleHitTurboPadEvent>(OnVehicleHitTurboPadEvent);
        }

        private void OnVehicleHitTurboPadEvent(VehicleHitTurboPadEvent obj)
        {
            IncremementCounter();
        }

        private void OnVehicleHitRampEvent(VehicleHitRampEvent obj)
        {
            IncremementCounter();
        }

        protected override void RemoveListeners(Vehicle vehicle)
        {
            // Both event types are released, to match the two listeners added at race start.
            vehicle.Dispatcher.Release<VehicleHitRampEvent>(this);
            vehicle.Dispatcher.Release<VehicleHitTurboPadEvent>(this);
        }
    }
}
