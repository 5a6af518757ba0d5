/*
 * Asset factory that builds a BigHornAbility with zero default charges for the given vehicle.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
	[CreateAssetMenu(menuName="Abilities/BigHornAbilityFactory")]
	public class BigHornAbilityFactory : VehicleAbilityFactory
	{
		public override VehicleAbility GetAbility(Vehicle vehicle, VehicleAbilityController controller)
		{
			return new BigHornAbility(vehicle, 0);
		}
	}
}
