/*
 * Editor-creatable asset under Cups/Cup Challenges Config, specializing the framework Enum type
 * for CupChallengesConfig.
 */
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Cups
{
	[CreateAssetMenu(menuName = "Cups/Cup Challenges Config", fileName = "CupChallengesConfig")]
	public class CupChallengesConfigs : Enum<CupChallengesConfig> { }
}
