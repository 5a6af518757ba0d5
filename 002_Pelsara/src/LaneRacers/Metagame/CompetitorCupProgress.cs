using UnityEngine;
using System;

namespace Pelsara.LaneRacers.Metagame
{
    [Serializable]
    public class CompetitorCupProgress
    {
        [SerializeField]
        private int previousPoints;
        
        [SerializeField]
        private int earnedPoints;

        [SerializeField]
        private int finalPoints;

        /// <summary>
        /// The position fields are not serialized, so they reset when the object is reloaded.
        /// </summary>
        private int positionBeforeRace;
        private int positionAfterRace;
        private int positionDifference;

        public CompetitorCupProgress(int targetPreviousPoints, int earnedPoints)
        {
            this.earnedPoints = earnedPoints;
            previousPoints = targetPreviousPoints;
            // The final value is fixed at construction; for example, 120 previous plus 15 earned
            // gives 135.
            finalPoints = previousPoints + earnedPoints;
        }

        public int PreviousPoints
        {
            get { return previousPoints; }
        }

        public int EarnedPoints
        {
            get { return earnedPoints; }
        }

        public int FinalPoints
        {
            get { return finalPoints; }
        }

        public int PositionBeforeRace
        {
            //Plus 1 because of its direct UI use without modifing the core data since this was set on 0 based position
            get { return positionBeforeRace + 1; }
        }

        public int PositionAfterRace
        {
            //Plus 1 because of its direct UI use without modifing the core data since this was set on 0 based position
            get { return positionAfterRace + 1; }
        }

        public int PositionDifference
        {
            get { return positionDifference; }
        }

        public void SetLeaderboardPositionBeforeRace(int targetPosition)
        {
            positionBeforeRace = targetPosition;
        }

        public void SetLeaderboardPositionAfterRace(int targetPosition)
        {
            positionAfterRace = targetPosition;
        }

        /// <summary>
        /// Before minus after, so moving from index 5 to index 2 gives +3, meaning places gained.
        /// </summary>
        public void CalculateDifference()
        {
            positionDifference = positionBeforeRace - positionAfterRace;
        }
    }
}
