/*
 * Holds an inspector-editable slick prefab and drop delay, and a ScriptableObject factory that
 * hands this same config to every new DropOilSlickAbility.
 */
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
    [Serializable]
    public class DropOilSlickAbilityConfig
    {
        public OilSlick OilSlickPrefab;
        /// <summary>
        /// Seconds between drops; each ability reads it once when built.
        /// </summary>
        public float DropDelay;
    }

    [CreateAssetMenu(menuName = "Abilities/DropOilSlickAbilityFactory")]
    public class DropOilSlickAbilityFactory : VehicleAbilityFactory
    {
        [SerializeField]
        private DropOilSlickAbilityConfig dropOilSlickAbilityConfig;

        public override VehicleAbility GetAbility(Vehicle vehicle, VehicleAbilityController controller)
        {
            return new DropOilSlickAbility(vehicle, controller, dropOilSlickAbilityConfig);
        }
    }
}
