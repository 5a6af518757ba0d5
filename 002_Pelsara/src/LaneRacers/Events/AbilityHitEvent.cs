/*
 * Event data naming the vehicle an ability hit and the ability type; Target is set only by the
 * constructor.
 */
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Abilities;

namespace Pelsara.LaneRacers.Events
{
    public class AbilityHitEvent
    {
        public VehicleAbilityType AbilityType;

        public AbilityHitEvent(Vehicle target, VehicleAbilityType targetAbilityType)
        {
            Target = target;
            AbilityType = targetAbilityType;
        }

        public Vehicle Target { get; private set; }
    }
}
