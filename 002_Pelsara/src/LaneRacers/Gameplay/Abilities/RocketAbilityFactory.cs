/*
 * Holds an inspector-editable rocket prefab and AI distance threshold, and a ScriptableObject
 * factory that passes this config to every new RocketAbility.
 */
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
    [Serializable]
    public class RocketAbilityConfig
    {
        public Rocket RocketPrefab;
        /// <summary>
        /// Defaults to 50; an AI within this distance behind the player gets a rocket moved back
        /// along the track.
        /// </summary>
        public float MinAIRocketDistance = 50f;
    }

    [CreateAssetMenu(menuName = "Abilities/RocketAbilityFactory")]
    public class RocketAbilityFactory : VehicleAbilityFactory
    {
        [SerializeField]
        private RocketAbilityConfig rocketAbilityConfig;

        public override VehicleAbility GetAbility(Vehicle vehicle, VehicleAbilityController controller)
        {
            return new RocketAbility(vehicle, controller, rocketAbilityConfig);
        }
    }
}
