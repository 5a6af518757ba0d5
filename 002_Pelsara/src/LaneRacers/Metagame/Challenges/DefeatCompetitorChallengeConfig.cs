/*
 * Asset-side factory that builds a DefeatCompetitorChallenge with the configured number of
 * defeats.
 */
using UnityEngine;
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Metagame.Cups;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    public class DefeatCompetitorChallengeConfig : ChallengeConfig
    {
        [SerializeField] private int timesToDefeat = default(int);

        public override Challenge GetChallenge(ICupChallengeConfigRecord config)
        {
            return new DefeatCompetitorChallenge(config, timesToDefeat);
        }
    }
}
