/*
 * Stores the inspector-set crash limit and race count, and builds a new AvoidObstaclesChallenge
 * from them for the given cup record; the attribute above the blank line still applies to the
 * crash field.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Metagame.Cups;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    public class AvoidObstaclesChallengeConfig : ChallengeConfig
    {
        [SerializeField]

        int maxAmountOfCrashesPerRace;
        [SerializeField]
        int racesToWin;

        public override Challenge GetChallenge(ICupChallengeConfigRecord config)
        {
            return new AvoidObstaclesChallenge(config, maxAmountOfCrashesPerRace, racesToWin);
        }
    }
}
