/*
 * Asset, created from the DailyChallenges menu, that lists the DailyChallengeLevel entries
 * iterated by DailyChallengeService.
 */
using System;
using UnityEngine;
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.PlayerSaveData;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    [CreateAssetMenu(menuName = "DailyChallenges/DailyChallengeLevels", fileName = "DailyChallengeLevels")]
    public class DailyChallengeLevels : Enum<DailyChallengeLevel>
    {
    }
}
