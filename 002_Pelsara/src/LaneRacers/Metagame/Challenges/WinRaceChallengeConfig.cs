/*
 * Asset-side factory that builds a WinRaceChallenge with the configured race count.
 */
using UnityEngine;
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Metagame.Cups;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
  public class WinRaceChallengeConfig : ChallengeConfig
    {
        [SerializeField] private int racesToWin = default(int);

        public override Challenge GetChallenge(ICupChallengeConfigRecord config)
        {
            return new WinRaceChallenge(config, this.racesToWin);
        }
    }
}
