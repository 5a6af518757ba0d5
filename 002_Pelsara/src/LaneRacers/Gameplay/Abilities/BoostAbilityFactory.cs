/*
 * Asset factory whose inspector-set stat types choose the duration, speed value and acceleration
 * stats that each BoostAbility it creates reads.
 */
using Pelsara.LaneRacers.Gameplay.Stats;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
	[CreateAssetMenu(menuName="Abilities/BoostAbilityFactory")]
	public class BoostAbilityFactory : VehicleAbilityFactory
	{
		[SerializeField]
		StatsType durationType;

		[SerializeField]
		StatsType valueType;

		[SerializeField]
		StatsType accelrationType;

		public override VehicleAbility GetAbility(Vehicle vehicle, VehicleAbilityController controller)
		{
			return new BoostAbility(vehicle, durationType, valueType, accelrationType);
		}
	}
}
