/*
 * Asset factory that builds an AoeStunAbility with one default charge and the AoeStunRadius stat
 * as its radius.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
	[CreateAssetMenu(menuName="Abilities/AoeStunAbilityFactory")]
	public class AoeStunAbilityFactory : VehicleAbilityFactory
	{
		public override VehicleAbility GetAbility(Vehicle vehicle, VehicleAbilityController controller)
		{
			return new AoeStunAbility(vehicle, 1, Stats.StatsType.AoeStunRadius);
		}
	}

}
