/*
 * Asset-side factory that builds a TimedRaceChallenge with the configured time limit.
 */
using UnityEngine;
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Metagame.Cups;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    public class TimedRaceChallengeConfig : ChallengeConfig
    {
        [SerializeField] private int timeToBeatInSeconds = default(int);

        public override Challenge GetChallenge(ICupChallengeConfigRecord config)
        {
            return new TimedRaceChallenge(config, timeToBeatInSeconds);
        }
    }
}
