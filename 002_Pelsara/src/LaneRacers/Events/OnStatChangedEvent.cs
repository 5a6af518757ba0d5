/*
 * Message carrying the BaseStat that a stat change concerns.
 */
using Pelsara.LaneRacers.Gameplay.Stats;
using UnityEngine;

namespace Pelsara.LaneRacers.Events
{
    public class OnStatChangedEvent
    {
        public BaseStat stat;
    }
}
