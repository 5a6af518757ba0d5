/*
 * Daily counter challenge that adds one for each nitro boost the player's vehicle starts during a
 * race.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    [CreateAssetMenu(menuName = "DailyChallenges/NitroCounterChallenge")]
    public class NitroCounterChallenge : InRaceCounterChallenge
    {
        protected override void AddListeners(Vehicle vehicle)
        {
            vehicle.Dispatcher.Listen<VehicleNitroBoostEvent>(OnVehicleNitroBoostEvent);
        }

        protected override void RemoveListeners(Vehicle vehicle)
        {
            // Release is keyed by this object, not by the handler passed to Listen.
            vehicle.Dispatcher.Release<VehicleNitroBoostEvent>(this);
        }

        private void OnVehicleNitroBoostEvent(VehicleNitroBoostEvent obj)
        {
            // The boost's end sends the event too; only its start counts as a use.
            if (obj.IsActive) IncremementCounter();
        }
    }
}
