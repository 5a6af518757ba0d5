/*
 * Records how one competitor finished a race: its finish position, whether it was the local
 * player, and the points it earned.
 */
using UnityEngine;
using Pelsara.LaneRacers.Gameplay;

namespace Pelsara.LaneRacers.Metagame
{
    [System.Serializable]
    public class RacerResult
    {
        [SerializeField] private int finalPosition;
        [SerializeField] private bool localPlayer;
        [SerializeField] private Competitor competitor;
        /// <summary>
        /// Without [SerializeField], this private field is not serialized by Unity, unlike the
        /// other three fields.
        /// </summary>
        private int earnedPoints;

        public RacerResult(Vehicle targetVehicle, Competitor targetCompetitor, int targetPoints, bool isLocalPlayer)
        {
            // The position is copied from the vehicle's race controller at construction, so later
            // changes to the controller do not alter this result.
            this.finalPosition = targetVehicle.RaceController.FinishPosition;
            this.competitor = targetCompetitor;
            this.localPlayer = isLocalPlayer;
            this.earnedPoints = targetPoints;
        }

        public int FinalPosition{ get { return this.finalPosition; } }
        public bool LocalPlayer{ get { return this.localPlayer; } }
        public Competitor Competitor{ get { return this.competitor; } }
        public int EarnedPoints{ get { return this.earnedPoints; } }
    }
}
