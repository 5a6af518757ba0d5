using System;
using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.Metagame.Challenges;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.UI.Cups;
using Pelsara.LaneRacers.UI.MainMenu;
using Pelsara.LaneRacers.UI.Widgets;
using Start;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// CupsService makes the cup of CupsSheet whose dates hold now, with the challenges of its config
    /// sheet (CupOneConfigSheet) by tier; flags unlock them, races finish them, the menu claims their rewards,
    /// and an ended cup offers its missed rewards before the next cup.
    /// </summary>
    public class CupTests : IDisposable
    {
        private const string FirstChallengeItem = "Enums/96c62f389578c894da4b012e7ec7b2f7";

        private DataFolder data;
        private GameScene scene;

        public CupTests()
        {
            Engine.Reset();
            ServiceLocator.Instance.RemoveAll();
        }

        public void Dispose()
        {
            data?.Dispose();
        }

        private static PlayerData Player
        {
            get { return ServiceLocator.Instance.GetInstance<BasePlayerDataService>().PlayerData; }
        }

        private static CupsService Cups
        {
            get { return ServiceLocator.Instance.GetInstance<CupsService>(); }
        }

        /// <summary>
        /// The menu creates the cup and shows its start popup; with the flags of its first challenge (added with
        /// the tweak panel) the challenge is unlocked, which the menu's cup screen shows, and a won race finishes it;
        /// the podium shows the finished challenge and presents its reward, granted once; back in the menu after the
        /// reward wheel (spin, then the present window's and the wheel's continue) the next challenge is up.
        /// </summary>
        [Fact]
        public void TheMenuCreatesTheCupAndClaimsTheChallengeThatAWonRaceFinished()
        {
            data = DataFolder.Game();
            scene = Session.LoadPastFirstRun();
            CupData cup = Player.CupData;
            Assert.Equal(CupStates.InProgress, cup.State);
            Assert.Equal(CupOneConfigSheet.Instance.Select(record => record.Tier).Distinct().Count(), cup.TierChallenges.Count);
            Assert.Equal(WindowState.Shown, scene.WindowManager.GetWindow<Window>(WindowID.CupStartWindowPopup).State);
            Challenge first = cup.ActiveChallenge;
            Assert.False(first.IsUnlocked());

            Tweak("AddFiveFlags");
            Assert.True(first.IsUnlocked());
            Assert.False(first.IsDone());

            // The menu's cup screen now shows the unlocked challenge instead of the table, with the tier's challenges.
            Assert.True(Runner.Tap("CupButton"));
            Window cupWindow = WindowID.CupWindow.GetWindow<Window>();
            Assert.False(cupWindow.GetComponentInChildren<LeaderboardGUIs>(true).gameObject.activeSelf);
            QualifyingChallengeGUI qualifying = cupWindow.GetComponentInChildren<QualifyingChallengeGUI>();
            Assert.Equal(first.GetLocalizedDescription(), qualifying.transform.Find("challengeDescriptionText").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(cup.CurrentTierChallenges, cupWindow.GetComponentInChildren<ChallengeGUIs>().Items.Keys);
            Assert.True(Runner.Tap("CupWindow/BackButton"));

            List<IWindow> shown = new List<IWindow>();
            scene.WindowManager.OnShowWindowEvent += shown.Add;
            Session.Race();
            Tweak("FinishFirst");
            Session.Podium();
            Assert.True(first.IsDone());
            Assert.Contains(WindowID.ChallengeCompleteWindow.GetWindow(), shown);
            Runner.Wait(1f);
            Assert.True(Runner.Tap("spinButton"));
            Runner.Wait(10f);
            Assert.True(Runner.Tap("continueButton"));
            Runner.Wait(2f);
            Assert.True(Runner.Tap("continueButton"));
            Runner.Wait(2f);

            Assert.IsType<MenuState>(scene.StateMachine.CurrentState);
            Assert.Equal(1, cup.ChallengeIndex);
            Assert.Equal(5, Player.CharacterClothingCollection.Get(Resources.Load<CustomizationItem>(FirstChallengeItem)).Duplicates.Amount);
        }

        /// <summary>
        /// Places 1 to 3 earn the CupsService's flags (scene data 3, 2, 1), others none, a win streak up to five
        /// more; a challenge is locked, and finish flags count toward it, until the flags reach its threshold.
        /// </summary>
        [Fact]
        public void FinishPlacesEarnFlagsAndAChallengeUnlocksAtItsThreshold()
        {
            data = DataFolder.Game();
            scene = Session.LoadPastFirstRun();

            Assert.Equal(new[] { 0, 3, 2, 1, 0 }, Enumerable.Range(0, 5).Select(Cups.GetFlagCountForFinishing));
            Assert.Equal(new[] { 2, 5 }, new[] { 2, 7 }.Select(Cups.GetFlagCountForWinStreak));

            Challenge first = Player.CupData.ActiveChallenge;
            Player.CupData.FlagsCollected.AddAmount(first.FlagsToUnlock - 1);
            Assert.False(first.IsUnlocked());
            Assert.True(Cups.IsCollectingPointsForCup);
            Player.CupData.FlagsCollected.AddAmount(1);
            Assert.True(first.IsUnlocked());
            Assert.False(Cups.IsCollectingPointsForCup);
        }

        /// <summary>
        /// Nothing is claimed while the active challenge is locked or not done.
        /// </summary>
        [Fact]
        public void ClaimingNeedsTheActiveChallengeUnlockedAndDone()
        {
            data = DataFolder.Game();
            scene = Session.LoadPastFirstRun();
            CupData cup = Player.CupData;
            Challenge first = cup.ActiveChallenge;

            Cups.ClaimUnclaimedRewards();
            Assert.False(first.RewardsClaimed);
            cup.FlagsCollected.AddAmount(first.FlagsToUnlock);
            Cups.ClaimUnclaimedRewards();

            Assert.False(first.RewardsClaimed);
            Assert.Same(first, cup.ActiveChallenge);
            Assert.Equal(0, Player.CharacterClothingCollection.Get(Resources.Load<CustomizationItem>(FirstChallengeItem)).Duplicates.Amount);
        }

        /// <summary>
        /// The cup's challenges are laid out by tier as its sheet lists them, numbered through the cup; moving on
        /// goes through each tier's challenges, then the next tier's, and past the last one the cup is completed,
        /// after which nothing moves.
        /// </summary>
        [Fact]
        public void MovingPastTheLastChallengeOfTheLastTierCompletesTheCup()
        {
            data = DataFolder.Game();
            scene = Session.LoadPastFirstRun();
            CupData cup = Player.CupData;
            List<CupOneConfigRecord> records = CupOneConfigSheet.Instance.ToList();
            List<Challenge> challenges = cup.TierChallenges.SelectMany(tier => tier.Challenges).ToList();
            Assert.Equal(records.Select(record => record.ID), challenges.Select(challenge => challenge.Config.ID));
            Assert.Equal(Enumerable.Range(0, records.Count), challenges.Select(challenge => challenge.GlobalIndex));
            Assert.All(cup.TierChallenges, tier => Assert.All(tier.Challenges, challenge => Assert.Equal(tier.Tier, challenge.Config.Tier)));

            foreach (Challenge challenge in challenges)
            {
                Assert.Same(challenge, cup.ActiveChallenge);
                Assert.Equal(challenge.Config.Tier, cup.Tier);
                Cups.GoToNextChallenge();
            }

            Assert.Equal(CupStates.Completed, cup.State);
            Assert.True(Cups.CupCompleted);
            Assert.Null(cup.ActiveChallenge);
            int tier = cup.Tier;
            Cups.GoToNextChallenge();
            Assert.Equal(tier, cup.Tier);
        }

        /// <summary>
        /// The menu's cup button shows the cup's state when the menu is shown: with the cup completed it shows the
        /// completed state and does not open the cup screen.
        /// </summary>
        [Fact]
        public void TheCupButtonIsNotInteractableWithTheCupCompleted()
        {
            data = DataFolder.Game();
            scene = Session.LoadPastFirstRun();
            CupButtonState state = scene.WindowManager.GetWindow<Window>(WindowID.MenuWindow).GetComponentInChildren<CupButtonState>();
            Assert.True(state.GetComponent<Button>().interactable);
            while (!Cups.CupCompleted)
            {
                Cups.GoToNextChallenge();
            }

            Assert.True(Runner.Tap("CharacterButton"));
            Assert.True(Runner.Tap("BackButton"));
            Runner.Step();

            Assert.False(state.GetComponent<Button>().interactable);
            Assert.True(state.transform.Find("CompletedState").gameObject.activeSelf);
            Runner.Tap("CupButton");
            Runner.Step();
            Assert.NotEqual(WindowState.Shown, scene.WindowManager.GetWindow<Window>(WindowID.CupWindow).State);
        }

        /// <summary>
        /// At a later start (the menu saved the new cup) after the cup's end date the menu opens the cup end popup,
        /// priced at the sheet value of every reward of the racing challenges not done; bought, they are all
        /// granted, and with no other cup on, a locked cup follows and the menu shows.
        /// </summary>
        [Fact]
        public void AnEndedCupSellsItsMissedRewardsAndALockedCupFollows()
        {
            using (DataFolder.Game())
            {
                scene = Session.LoadPastFirstRun();
            }

            Runner.Reset();
            ServiceLocator.Instance.RemoveAll();
            data = DataFolder.Game("CupsSheet", "{ '$type': 'Pelsara.LaneRacers.Sheets.CupsSheet', 'records': [ { 'iD': 'Enums/efc3c68b734e06849ab5e417a5259019', 'name': 'Cup One', "
                + "'startDate': { 'value': '2018-01-01T00:00:00' }, 'endDate': { 'value': '2019-01-01T00:00:00' }, 'cupConfig': 'Enums/0a57d4b928f51474fb99ccc143ca2380' } ] }");
            scene = GameScene.Load();
            Runner.Wait(1f);
            List<Challenge> missed = Cups.GetUncompletedChallenges();
            Assert.Equal(20, missed.Count);
            Assert.DoesNotContain(missed, challenge => challenge.IsChest());
            Assert.Equal(WindowState.Shown, scene.WindowManager.GetWindow<Window>(WindowID.CupEndWindowPopup).State);
            int price = missed.Sum(challenge => CupRewardValuesSheet.GetValue(challenge.Config.Reward));
            Player.HardCurrency.AddAmount(price);

            Assert.True(Runner.Tap("purchaseButton"));
            Runner.Wait(2f);

            Assert.Equal(0, Player.HardCurrency.Amount);
            Assert.Equal(5, Player.CharacterClothingCollection.Get(Resources.Load<CustomizationItem>(FirstChallengeItem)).Duplicates.Amount);
            Assert.Equal(CupStates.Locked, Player.CupData.State);
            Assert.False(Cups.HasActiveCup());
            Assert.Equal(WindowState.Shown, scene.WindowManager.GetWindow<Window>(WindowID.MenuWindow).State);
        }

        /// <summary>
        /// Runs a tweak panel developer action (typed "tp", then its buttons).
        /// </summary>
        private static void Tweak(string action)
        {
            Assert.True(new InputLoop().Execute("tp"));
            Runner.ClickGUI("General");
            Runner.ClickGUI(action);
            Runner.ClickGUI("Close Tweak Panel");
        }
    }
}
