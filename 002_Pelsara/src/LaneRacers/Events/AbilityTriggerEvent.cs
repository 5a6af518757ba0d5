/*
 * Event data naming the type of ability being triggered, set only by the constructor.
 */
using Pelsara.LaneRacers.Gameplay.Abilities;

namespace Pelsara.LaneRacers.Events
{
    public class AbilityTriggerEvent
    {
        public AbilityTriggerEvent(VehicleAbilityType abilityType)
        {
            AbilityType = abilityType;
        }

        public VehicleAbilityType AbilityType { get; private set; }
    }
}
