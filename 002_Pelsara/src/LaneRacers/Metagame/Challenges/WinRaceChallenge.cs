/*
 * Cup challenge counting races that end at or above a required finishing place and pass an
 * optional extra condition. OnRaceStart takes a snapshot of the player's completed-race total, and
 * OnRaceEnd counts the race only if that total grew. Subclasses change the required place through
 * MinimumFinishPosition and add conditions through CustomWinCondition.
 */
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;
using Pelsara.Localizations;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.PlayerSaveData;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    public class WinRaceChallenge : Challenge
    {
        [SerializeField] private int racesWon = 0;
        [SerializeField] private int racesToWin = 0;

        /// <summary>
        /// Not serialized; it only holds the snapshot from OnRaceStart, so OnRaceEnd depends on
        /// OnRaceStart having run for the same race.
        /// </summary>
        private int racesWonGlobally;

        public WinRaceChallenge(ICupChallengeConfigRecord config, int racesToWin) 
            : base(config)
        {
            this.racesToWin = racesToWin;
        }

        protected bool WonEnoughRaces
        {
            get
            {
                return this.racesWon >= this.racesToWin;
            }
        }

        protected int RacesWon
        {
            get
            {
                return this.racesWon;
            }
        }

        protected int RacesToWin
        {
            get
            {
                return this.racesToWin;
            }
        }

        protected virtual int MinimumFinishPosition
        {
            get
            {
                // Position 1 means only a first-place finish counts here.
                return 1;
            }
        }

        public override string GetLocalizedDescription()
        {
            return LocalizationKeys.ChallengeDescription002.FormatLocalized(this.RacesToWin);
        }

        public override void OnRaceStart()
        {
            racesWonGlobally = PlayerDataService.PlayerData.CompletedRaces;
        }

        public override void OnRaceEnd()
        {
            int newRacesWonGlobally = PlayerDataService.PlayerData.CompletedRaces;
            // If the total did not grow, the race was not recorded as completed, so nothing is
            // counted.
            if( newRacesWonGlobally <= racesWonGlobally )
            {
                return;
            }

            // Example: finishing 2nd against the base minimum of 1 fails this check, so the race
            // is not counted.
            bool didFinish = PlayerVehicle.RaceController.FinishPosition <= MinimumFinishPosition;
            if( !didFinish )
            {
                return;
            }

            if( !CustomWinCondition() )
            {
                return;
            }

            // Example: with 3 races to win and 2 already won, a qualifying race makes it 3 and
            // dispatches completion.
            this.racesWon++;
            this.DispatchIfChallengeCompleted();

        }

        public override void OnRaceQuit()
        {
        }

        public override int ProgressCurrent
        {
            get
            {
                return this.racesWon;
            }
        }

        public override int ProgressMax
        {
            get
            {
                return this.racesToWin;
            }
        }

        /// <summary>
        /// Runs only after the position check passes; subclasses override it to add their own
        /// condition.
        /// </summary>
        protected virtual bool CustomWinCondition()
        {
            return true;
        }
    }
}
