/*
 * ScriptableObject factory that creates a new NitroBoostAbility for the given vehicle and
 * controller on each call.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
    [CreateAssetMenu(menuName = "Abilities/NitroBoostAbilityFactory")]
    public class NitroBoostAbilityFactory : VehicleAbilityFactory
    {
        public override VehicleAbility GetAbility(Vehicle vehicle, VehicleAbilityController controller)
        {
            return new NitroBoostAbility(vehicle, controller);
        }
    }
}
