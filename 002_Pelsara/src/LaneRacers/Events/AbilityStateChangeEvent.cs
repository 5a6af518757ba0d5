/*
 * Event data for a change in an ability's state. AbilityType, AbilityState and Charges are read
 * live from the ability each time they are accessed. PreviousCharges is fixed at construction, so
 * comparing it with Charges shows the change.
 */
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Abilities;

namespace Pelsara.LaneRacers.Events
{
    public class AbilityStateChangeEvent
    {
        public Vehicle Owner;

        public AbilityStateChangeEvent(Vehicle owner, VehicleAbility ability, int previousCharges)
        {
            Ability = ability;
            PreviousCharges = previousCharges;
            Owner = owner;
        }

        public VehicleAbility Ability { get; private set; }
        public VehicleAbilityType AbilityType { get { return Ability.AbilityType; } }
        public AbilityState AbilityState { get { return Ability.AbilityState; } }
        public int Charges { get { return Ability.Charges; } }
        public int PreviousCharges { get; private set; }
    }
}
