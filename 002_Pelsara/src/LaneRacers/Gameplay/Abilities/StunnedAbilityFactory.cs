/*
 * Asset-menu factory that builds a new StunnedAbility for each vehicle passed to GetAbility.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
    [CreateAssetMenu(menuName = "Abilities/StunnedAbilityFactory")]
    public class StunnedAbilityFactory : VehicleAbilityFactory   
    {
        public override VehicleAbility GetAbility(Vehicle vehicle, VehicleAbilityController controller)
        {
            return new StunnedAbility(vehicle, controller);
        }
    }
}
