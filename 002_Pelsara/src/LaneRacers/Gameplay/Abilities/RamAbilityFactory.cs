/*
 * ScriptableObject factory that builds a new RamAbility for the vehicle; the controller argument
 * is not used.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
    [CreateAssetMenu(menuName = "Abilities/DroneAbilityFactory")]
    public class RamAbilityFactory : VehicleAbilityFactory
    {
        public override VehicleAbility GetAbility(Vehicle vehicle, VehicleAbilityController controller)
        {
            return new RamAbility(vehicle);
        }
    }
}
