/*
 * Single-win challenge that counts only races finished in first place within a time limit in
 * seconds. It stores the player's race time at race end, before the base class runs its checks.
 */
using UnityEngine;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.Localizations;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    public class TimedRaceChallenge : WinRaceChallenge
    {
        [SerializeField] private int timeToBeatInSeconds;
        /// <summary>
        /// -1 marks that no time has been recorded for the current race.
        /// </summary>
        [SerializeField] private float raceTime = -1;

        public TimedRaceChallenge(ICupChallengeConfigRecord config, int timeToBeatInSeconds)
            : base(config, 1)
        {
            this.timeToBeatInSeconds = timeToBeatInSeconds;
        }

        public override string GetLocalizedDescription()
        {
            string description;
            description = LocalizationKeys.ChallengeDescription011.FormatLocalized(timeToBeatInSeconds);
            return description;
        }

        public override void OnRaceStart()
        {
            // Runs the base snapshot of completed races first, then clears any time left from an
            // earlier race.
            base.OnRaceStart();
            raceTime = -1;
        }

        public override void OnRaceEnd()
        {
            // Must be captured before base.OnRaceEnd, because that call evaluates
            // CustomWinCondition against this value.
            raceTime = PlayerVehicle.RaceController.RaceTime;
            base.OnRaceEnd();
        }

        protected override bool CustomWinCondition()
        {
            // Example: a 90 second limit and a time of 88.4 passes; 90.0 exactly also passes
            // because the check uses <=.
            return raceTime <= this.timeToBeatInSeconds;
        }
    }
}
