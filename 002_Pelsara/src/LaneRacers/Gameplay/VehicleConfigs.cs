/*
 * Asset listing the vehicle configurations, with a fixed start vehicle and helpers for random
 * picks.
 */
using System.Collections.Generic;
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    [CreateAssetMenu(menuName = "Vehicle/Configurations", fileName = "VehicleConfigurations")]
    public class VehicleConfigs : Enum<VehicleConfig>
    {
        public VehicleConfig StartVehicle { get { return VehicleConfig.Classic001; } }

        public static VehicleConfig GetRandomVehicle()
        {
            // Random.Range with integer arguments excludes the upper bound, so each configuration
            // in Values has an equal chance of being picked.
            return Values[Random.Range(0, Values.Count)];
        }

        public VehicleConfig GetRandomAIVehicle()
        {
            var candidates = new List<VehicleConfig>();
            for (var i = 0; i < Count; i++)
            {
                if (this[i].IsAIConfig)
                {
                    candidates.Add(this[i]);
                }
            }

            // Expects at least one AI configuration; with none, Random.Range(0, 0) returns 0 and
            // indexing the empty list throws.
            var selected = Random.Range(0, candidates.Count);
            return candidates[selected];
        }
    }
}
