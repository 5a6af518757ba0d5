/*
 * Save data root for daily challenges. It builds its slot collection up front so the collection is
 * never null.
 */
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    [Serializable]
    public class DailyChallengesData
    {
        public DailyChallengeDataCollection DailyChallengeDataCollection;

        public DailyChallengesData()
        {
            this.DailyChallengeDataCollection = new DailyChallengeDataCollection();
        }
    }
}
