/*
 * ScriptableObject factory that builds a new HoverAbility for the given vehicle and controller on
 * each call.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
    [CreateAssetMenu(menuName = "Abilities/HoverAbilityFactory")]
    public class HoverAbilityFactory : VehicleAbilityFactory
    {
        public override VehicleAbility GetAbility(Vehicle vehicle, VehicleAbilityController controller)
        {
            return new HoverAbility(vehicle, controller);
        }
    }
}
