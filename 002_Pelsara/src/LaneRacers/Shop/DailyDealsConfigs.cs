/*
 * Asset type, created from the Shop menu, that holds DailyDealsConfig values through the
 * framework's Enum base.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.Metagame.RewardWheel;
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Shop
{
    [CreateAssetMenu(menuName = "Shop/DailyDealsConfig", fileName = "DailyDealsConfig")]
    public class DailyDealsConfigs : Enum<DailyDealsConfig> { }
}
