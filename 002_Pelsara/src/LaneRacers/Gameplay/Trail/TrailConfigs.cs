/*
 * Asset holding a set of TrailConfig values through the generic Enum base.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Trail
{
    [CreateAssetMenu(menuName = "Trails/Configurations", fileName = "TrailsConfigurations")]
    public class TrailConfigs : Pelsara.Framework.Enums.Enum<TrailConfig>
    {
    }
}
