/*
 * Asset that lists the vehicle types; it adds no members of its own.
 */
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    [CreateAssetMenu(menuName = "Vehicle/Types", fileName = "VehicleTypes")]
    public class VehicleTypes : Enum<VehicleType>
    {

    }
}
