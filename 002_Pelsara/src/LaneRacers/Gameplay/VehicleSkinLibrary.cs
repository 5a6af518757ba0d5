/*
 * Asset listing vehicle skins, with a helper that picks one skin at random from those that
 * CanApplyToVehicle accepts for a configuration.
 */
using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    [CreateAssetMenu(menuName = "Enum/Vehicle Skin Library")]
    public class VehicleSkinLibrary : Enum<VehicleSkin>
    {
        public static VehicleSkin GetRandomSkin(VehicleConfig config)
        {
            List<VehicleSkin> possibleSkins = Values.Where((item) => item.CanApplyToVehicle(config)).ToList();
            // Returns null rather than throwing when no skin fits the configuration.
            if (possibleSkins.Count == 0)
            {
                return null;
            }
            
            VehicleSkin skin = possibleSkins[Random.Range(0, possibleSkins.Count)];
            return skin;
        }
    }
}
