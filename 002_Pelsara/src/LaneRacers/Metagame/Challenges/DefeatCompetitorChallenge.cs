/*
 * Win-race challenge counted whenever the player finishes ahead of one AI competitor, whatever the
 * player's place. The competitor is chosen once on activation and kept in a serialized field, so
 * it stays the same across races.
 */
using UnityEngine;
using System.Linq;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Metagame;
using Pelsara.Localizations;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    public class DefeatCompetitorChallenge : WinRaceChallenge
    {
        [SerializeField] private AICompetitor competitor;

        public DefeatCompetitorChallenge(ICupChallengeConfigRecord config, int timesToDefeat) : base(config, timesToDefeat) { }

        /// <summary>
        /// int.MaxValue lets any finishing place pass the base position check, which leaves the
        /// head-to-head comparison to CustomWinCondition.
        /// </summary>
        protected override int MinimumFinishPosition
        {
            get
            {
                return int.MaxValue;
            }
        }

        public AICompetitor Competitor
        {
            get
            {
                return competitor;
            }
        }

        public override string GetLocalizedDescription()
        {
            // A singular description is used when only one defeat is needed; otherwise the count
            // is passed in as well.
            if (RacesToWin == 1)
            {
                return LocalizationKeys.ChallengeDescription016.FormatLocalized(competitor != null ? competitor.GetName() : "UNKNOWN");
            }

            return LocalizationKeys.ChallengeDescription015.FormatLocalized(competitor != null ? competitor.GetName() : "UNKNOWN", RacesToWin);
        }

        public override void OnChallengeActivated()
        {
            // Takes the first AI competitor in the competition for the player's current tier. If
            // there is none, competitor stays null and the descriptions show UNKNOWN.
            CupData cupData = PlayerDataService.PlayerData.CupData;
            Competition competition = cupData.TierCompetitions[cupData.Tier];
            competitor = (AICompetitor) competition.Competitors.FirstOrDefault(x => x is AICompetitor);
        }

        protected override bool CustomWinCondition()
        {
            Vehicle playerVehicle = PlayerVehicle;
            // Matches AI vehicles by the competitor they race as. If the chosen rival is not in
            // this race, the race does not count.
            Vehicle competitorVehicle = RaceController.AiVehicles.FirstOrDefault(x => x.RaceController.Competitor == competitor);
            if (competitorVehicle == null)
            {
                return false;
            }
            // Lower finish positions are better. Example: player 3rd and rival 5th gives 3 < 5, so
            // the race counts.
            return playerVehicle.RaceController.FinishPosition < competitorVehicle.RaceController.FinishPosition;
        }
    }
}
