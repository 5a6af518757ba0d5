using System;
using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.UI.Cups;
using Start;
using TMPro;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// CompetitionService's tables of eight racers per cup tier (AI opponents from OpponentsSheet and the
    /// player), scored after each race by finish flags, ranked, moved up a tier with the qualified racers, and
    /// the race XP of the player's finish (RaceXpRewardsSheet).
    /// </summary>
    public class CompetitionTests : IDisposable
    {
        private readonly DataFolder data;
        private GameScene scene;

        public CompetitionTests()
        {
            Engine.Reset();
            ServiceLocator.Instance.RemoveAll();
            data = DataFolder.Game();
        }

        public void Dispose()
        {
            data.Dispose();
        }

        private static PlayerData Player
        {
            get { return ServiceLocator.Instance.GetInstance<BasePlayerDataService>().PlayerData; }
        }

        private static CompetitionService Competition
        {
            get { return ServiceLocator.Instance.GetInstance<CompetitionService>(); }
        }

        /// <summary>
        /// The new cup gives every tier a table of eight, the player in the first, which the menu's cup screen lists
        /// while the cup's challenge is locked; a won race scores the player
        /// the first place's flags in it and the first place's XP of the player's level, which the podium adds.
        /// </summary>
        [Fact]
        public void ANewCupSeatsThePlayerInATierTableWhereAWonRaceScoresAndEarnsXp()
        {
            scene = Session.LoadPastFirstRun();
            CupData cup = Player.CupData;
            Assert.Equal(cup.TierChallenges.Count, cup.TierCompetitions.Count);
            Assert.All(cup.TierCompetitions, tier => Assert.Equal(8, tier.Competitors.Count));
            List<Competitor> table = Competition.GetCurrentCompetitors();
            Assert.Same(Competition.PlayerCompetitor, table.OfType<PlayerCompetitor>().Single());
            Assert.Equal(Enumerable.Range(1, 8), table.Select(competitor => competitor.TierPosition));

            // The menu's cup screen shows the table while the cup's challenge is locked: a row a racer, by position.
            Assert.True(Runner.Tap("CupButton"));
            LeaderboardGUIs rows = WindowID.CupWindow.GetWindow<Window>().GetComponentInChildren<LeaderboardGUIs>();
            Assert.Equal(table, rows.Items.Keys);
            Assert.Equal(Enumerable.Range(1, 8).Select(position => position.ToString()), rows.Items.Values.Select(row => Text(row, "positionText")));
            Assert.Equal(Competition.PlayerCompetitor.GetName(), Text(rows.Items[Competition.PlayerCompetitor], "nameText"));
            Assert.True(Runner.Tap("CupWindow/BackButton"));
            Assert.Equal(WindowState.Shown, WindowID.MenuWindow.GetWindow().State);
            int flags = cup.FlagsCollected.Amount;
            int xp = Player.PlayerXp.Amount;

            Session.Race();
            Finish("FinishFirst");

            Assert.IsType<FinishedRaceState>(scene.StateMachine.CurrentState);
            CompetitorCupProgress progress = Competition.GetPlayerCompetitor().CupProgressStep;
            Assert.Equal(3, progress.EarnedPoints);
            Assert.Equal(progress.PreviousPoints + 3, progress.FinalPoints);
            Assert.Equal(100, Competition.GetRaceXp());

            Session.Podium();
            Assert.Equal(flags + 3, cup.FlagsCollected.Amount);
            Assert.Equal(xp + 100, Player.PlayerXp.Amount);
        }

        /// <summary>
        /// After a race (the second, whose AI come from the tier table) the racers rank by their flags: in-race AI
        /// by their finish, the others by simulated gains (none here, at their caps); the player wins a tie with
        /// an AI, AI ties go by name, and each racer's places gained are counted.
        /// </summary>
        [Fact]
        public void RaceResultsRankTiesToThePlayerThenByNameAndCountPlacesGained()
        {
            scene = Session.LoadPastFirstRun();
            Session.Race();
            Session.QuitRace();
            Session.Race();
            List<AICompetitor> inRace = scene.RaceController.AiVehicles.Select(vehicle => (AICompetitor)vehicle.RaceController.Competitor).ToList();
            List<AICompetitor> ai = Competition.GetCurrentCompetitors().OfType<AICompetitor>().ToList();
            Assert.Equal(3, inRace.Intersect(ai).Count());
            AICompetitor leader = ai.Except(inRace).First();
            foreach (AICompetitor competitor in ai)
            {
                int flags = competitor == leader ? 3 : 0;
                competitor.SetMaxPoints(flags);
                competitor.SetPoints(flags);
            }

            Finish("FinishFirst");

            PlayerCompetitor player = Competition.GetPlayerCompetitor();
            List<AICompetitor> byFinish = inRace.OrderBy(competitor => Vehicle(competitor).RaceController.FinishPosition).ToList();
            Assert.Equal(new[] { 2, 1, 0 }, byFinish.Select(competitor => competitor.CupProgressStep.EarnedPoints));
            List<Competitor> before = new List<Competitor> { leader, player };
            before.AddRange(ai.Where(competitor => competitor != leader).OrderBy(competitor => competitor.GetName(), StringComparer.Ordinal));
            List<Competitor> after = new List<Competitor> { player, leader, byFinish[0], byFinish[1] };
            after.AddRange(ai.Except(after.OfType<AICompetitor>()).OrderBy(competitor => competitor.GetName(), StringComparer.Ordinal));

            Assert.Equal(Enumerable.Range(1, 8), before.Select(competitor => competitor.CupProgressStep.PositionBeforeRace));
            Assert.Equal(Enumerable.Range(1, 8), after.Select(competitor => competitor.CupProgressStep.PositionAfterRace));
            Assert.Equal(1, player.CupProgressStep.PositionDifference);
            Assert.Equal(-1, leader.CupProgressStep.PositionDifference);
        }

        /// <summary>
        /// Passing the first tier's last challenge moves the player to the second tier's table with the first
        /// tier's qualified AI (flags above the tier's width), whose flags restart in the new tier's range, capped
        /// at its top; the table stays at eight.
        /// </summary>
        [Fact]
        public void MovingUpATierTakesTheQualifiedRacersAlongAndKeepsTheTableAtEight()
        {
            scene = Session.LoadPastFirstRun();
            CupData cup = Player.CupData;
            AICompetitor qualified = Competition.GetCurrentCompetitors().OfType<AICompetitor>().First();
            qualified.SetMaxPoints(cup.GetMaxFlagsInTier(0));
            qualified.SetPoints(cup.GetMaxFlagsInTier(0));
            CupsService cups = ServiceLocator.Instance.GetInstance<CupsService>();

            for (int i = 0; i < cup.TierChallenges[0].Count; i++)
            {
                cups.GoToNextChallenge();
            }

            Assert.Equal(1, cup.Tier);
            List<Competitor> table = Competition.GetCurrentCompetitors();
            Assert.Same(cup.TierCompetitions[1].Competitors, table);
            Assert.Equal(8, table.Count);
            Assert.Contains(Competition.PlayerCompetitor, table);
            Assert.Contains(qualified, table);
            Assert.Equal(6, cup.TierCompetitions[0].Competitors.Count);
            Assert.DoesNotContain(qualified, cup.TierCompetitions[0].Competitors);
            Assert.InRange(qualified.GetFlags(), cup.GetMaxFlagsInTier(0), cup.GetMaxFlagsInTier(0) + 9);
            qualified.AddFlags(100);
            Assert.Equal(cup.GetMaxFlagsInTier(1), qualified.GetFlags());
        }

        private static string Text(Component row, string name)
        {
            return row.transform.Find(name).GetComponent<TextMeshProUGUI>().text;
        }

        private Vehicle Vehicle(Competitor competitor)
        {
            return scene.RaceController.Vehicles.Single(vehicle => vehicle.RaceController.Competitor == competitor);
        }

        /// <summary>
        /// Ends the race with the tweak panel's developer action (typed "tp", then its buttons).
        /// </summary>
        private static void Finish(string action)
        {
            Assert.True(new InputLoop().Execute("tp"));
            Runner.ClickGUI("General");
            Runner.ClickGUI(action);
            Runner.ClickGUI("Close Tweak Panel");
            Runner.Wait(3f);
        }
    }
}
