/*
 * Built on Enum of RewardConfig and adds no members of its own.
 */
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.RewardWheel
{
    public class RewardTable : Enum<RewardConfig>
    {
    }
}
