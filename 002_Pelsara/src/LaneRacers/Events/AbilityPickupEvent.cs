/*
 * Event data carrying an array of vehicle ability configs; the field is public and is not set
 * here.
 */
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Abilities;
using static Pelsara.LaneRacers.Gameplay.AbilityPickup;

namespace Pelsara.LaneRacers.Events
{
    public class AbilityPickupEvent
    {
        public VehicleAbilityConfig[] Abilities;
    }
}
