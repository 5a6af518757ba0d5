/*
 * Asset, created from the Cups menu, that lists the ChallengeConfig entries.
 */
using System;
using UnityEngine;
using Pelsara.Framework.Enums;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    [CreateAssetMenu(menuName = "Cups/Challenges Config", fileName = "ChallengesConfig")]
	public class ChallengeConfigs : Enum<ChallengeConfig>
    {
    }
}
