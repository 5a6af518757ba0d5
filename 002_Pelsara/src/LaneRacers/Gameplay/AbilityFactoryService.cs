/*
 * Builds each vehicle's default abilities from an inspector array of factories laid out by ability
 * type.
 */
using Pelsara.Framework.Attributes;
using Pelsara.LaneRacers.Gameplay.Abilities;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
	public class AbilityFactoryService : MonoBehaviour
	{
		[SerializeField, EnumAsIndex(typeof(VehicleAbilityType))]
		VehicleAbilityFactory[] abilityFactories;

		public void CreateDefaultAbilities(Vehicle vehicle)
		{
			for (int i = 0; i < abilityFactories.Length; i++)
			{
				VehicleAbilityFactory abilityFactory = abilityFactories[i];
				if(abilityFactory == null)
				{
					continue;
				}
				// The slot index is the ability type, e.g. slot 3 becomes (VehicleAbilityType)3;
				// empty slots add nothing.
				VehicleAbilityType abilityType = (VehicleAbilityType)i;
				VehicleAbility ability = abilityFactory.GetAbility(vehicle, vehicle.AbilityController);
				// The type and the sound settings from the factory asset are set on the ability
				// before it is registered.
				ability.AbilityType = abilityType;
				ability.DeploySound = abilityFactory.DeploySound;
				ability.ImpactSound = abilityFactory.ImpactSound;
				ability.LoopSound = abilityFactory.LoopSound;
				ability.PlayOnlyForPlayer = abilityFactory.PlayOnlyForPlayer;

				vehicle.AbilityController.AddAbility(abilityType, ability);
			}
		}
	}
}
