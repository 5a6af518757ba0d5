/*
 * Builds a BrakeAbility whose slowdown and length come from the vehicle's ObstacleSpeedReduction
 * and ObstacleDuration stats.
 */
using Pelsara.LaneRacers.Gameplay.Stats;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
    [CreateAssetMenu(menuName = "Abilities/ObstacleAbilityFactory")]
    public class ObstacleAbilityFactory : VehicleAbilityFactory
    {
        public override VehicleAbility GetAbility(Vehicle vehicle, VehicleAbilityController controller)
        {
            // Base values are read here, so modifiers on these two stats do not affect the brake,
            // and later stat changes do not reach an ability that already exists.
            float speedReduction = vehicle.StatsContainer[StatsType.ObstacleSpeedReduction].BaseValue;
            float duration = vehicle.StatsContainer[StatsType.ObstacleDuration].BaseValue;
            return new BrakeAbility(vehicle, controller, speedReduction, duration);
        }
    }
}
