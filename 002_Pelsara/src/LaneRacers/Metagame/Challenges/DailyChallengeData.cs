/*
 * One daily slot: the challenge it holds, or null while the slot waits for ChallengeWaitExpiry to
 * pass.
 */
using System;
using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    [Serializable]
    public class DailyChallengeData
    {
        public DateTime ChallengeWaitExpiry;
        public DailyChallenge CurrentChallenge;

        public DailyChallengeData()
        {
            // The default DateTime is the earliest possible value, so a new slot counts as already
            // expired.
            this.ChallengeWaitExpiry = new DateTime();
        }

        public override string ToString()
        {
            return "[ " + ChallengeWaitExpiry + ", " + CurrentChallenge + "]";
        }
    }
}
