/*
 * ScriptableObject factory for InvincibleAbility that always takes its duration from the
 * InvincibilityDuration stat; the controller argument is not passed on.
 */
using Pelsara.LaneRacers.Gameplay.Stats;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
    [CreateAssetMenu(menuName = "Abilities/InvincibleAbilityFactory")]
    public class InvincibleAbilityFactory : VehicleAbilityFactory
    {
        public override VehicleAbility GetAbility(Vehicle vehicle, VehicleAbilityController controller)
        {
            return new InvincibleAbility(vehicle, StatsType.InvincibilityDuration);
        }
    }
}
