/*
 * Asset-side factory that builds a HitCompetitorsChallenge with the configured hit target.
 */
using UnityEngine;
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Metagame.Cups;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    public class HitCompetitorsChallengeConfig : ChallengeConfig
    {
        [SerializeField] private int opponentsToHit = default(int);

        public override Challenge GetChallenge(ICupChallengeConfigRecord config)
        {
            return new HitCompetitorsChallenge(config, opponentsToHit);
        }
    }
}
