/*
 * An asset-defined daily challenge that counts coins collected in a race. The listener hooks
 * attach and detach CoinPickupEvent handling on the given vehicle, and each pickup increments the
 * inherited counter.
 */
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    [CreateAssetMenu(menuName = "DailyChallenges/CoinPickupCounterChallenge")]
    public class CoinPickupCounterChallenge : InRaceCounterChallenge
    {
        protected override void AddListeners(Vehicle vehicle)
        {
            vehicle.Dispatcher.Listen<CoinPickupEvent>(OnCoinPickupEvent);
        }

        protected override void RemoveListeners(Vehicle vehicle)
        {
            vehicle.Dispatcher.Release<CoinPickupEvent>(this);
        }

        void OnCoinPickupEvent(CoinPickupEvent obj)
        {
            IncremementCounter();
        }
    }
}
