using System;
using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Ads;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.Utility;
using Start;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// The rewards window after a race of a later run. RewardService fills the wheel from the loot
    /// table of the finish position (gold, silver, bronze), a tutorial reward due at the race count taking the
    /// winning slot; a spin costs a token, with no token the refresh button buys tokens through the shop, and a second
    /// spin can be had for watching an ad.
    /// </summary>
    public class RewardWheelTests : IDisposable
    {
        private DataFolder data;
        private GameScene scene;

        public void Dispose()
        {
            data.Dispose();
        }

        private static PlayerData Player
        {
            get { return ServiceLocator.Instance.GetInstance<BasePlayerDataService>().PlayerData; }
        }

        private static bool IsShown(WindowID id)
        {
            return id.GetWindow().State == WindowState.Shown;
        }

        private static GameObject Button(string name)
        {
            return WindowID.RewardsWindow.GetWindow<Window>().GetComponentsInChildren<Transform>(true).Single(t => t.name == name).gameObject;
        }

        /// <summary>
        /// A later run (see Session.LoadLaterRun) raced from the menu tap through the podium to the rewards window.
        /// </summary>
        private void RaceToTheWheel(Action<PlayerData> change = null, params string[] extraData)
        {
            Engine.Reset();
            ServiceLocator.Instance.RemoveAll();
            data = DataFolder.Game(extraData);
            scene = Session.LoadLaterRun(change);
            Runner.Step();
            Runner.FrameDeltaTime = 0.1f;
            Assert.True(Runner.Tap("UIInput"));
            Session.Podium();
            Session.Until(() => IsShown(WindowID.RewardsWindow), 5);
        }

        /// <summary>
        /// Waits for the wheel to stop and collects the reward it shows.
        /// </summary>
        private static void CollectTheWheelsReward()
        {
            Session.Until(() => IsShown(WindowID.PresentRewardWindow), 6);
            Assert.True(Runner.Tap("continueButton"));
            Runner.Wait(0.5f);
        }

        [Fact]
        public void ATokenSpinsTheWheelAfterARaceAndItsRewardIsGrantedWhenCollected()
        {
            RaceToTheWheel();
            Assert.Equal(5, Player.SpinTokens.Amount);
            int coins = Player.SoftCurrency.Amount;
            Assert.True(Button("spinButton").activeInHierarchy);

            Assert.True(Runner.Tap("spinButton"));
            Assert.Equal(4, Player.SpinTokens.Amount);
            CollectTheWheelsReward();

            // The first race of the save is the first tutorial reward's race: its 200 coins take the winning slot.
            Assert.Equal(coins + 200, Player.SoftCurrency.Amount);
            Assert.Contains(TutorialId.FirstReward, Player.CompletedTutorials);
            Assert.True(Runner.Tap("continueButton"));
            Session.Until(() => scene.StateMachine.CurrentState is MenuState, 5);
        }
        [Fact]
        public void WithoutATokenTheRefreshButtonBuysTokensUpToTheMaximumWithHardCurrencyAndTheSpinButtonComesBack()
        {
            RaceToTheWheel(player =>
            {
                player.SpinTokens.SetAmount(0);
                player.LastTokenAllocatedDateTimeMillis = DateTime.Now.Ticks;
                player.HardCurrency.SetAmount(25);
                player.CompletedTutorials.Add(TutorialId.SpinTokens);
            });
            Assert.Equal(0, Player.SpinTokens.Amount);
            Assert.False(Button("spinButton").activeSelf);
            Assert.True(Button("continueButton").activeSelf);
            int hard = Player.HardCurrency.Amount;

            Assert.True(Runner.Tap("refreshSpinTokensButton"));
            Runner.Wait(1f);
            Assert.True(IsShown(WindowID.ConfirmPurchaseWindow));
            Assert.Equal(0, Player.SpinTokens.Amount);
            Assert.True(Runner.Tap("ConfirmPurchaseButton"));
            Runner.Wait(1f);

            Assert.Equal(5, Player.SpinTokens.Amount);
            Assert.Equal(hard - 10, Player.HardCurrency.Amount);
            Assert.True(Button("spinButton").activeSelf);
            Assert.False(Button("refreshSpinTokensButton").activeSelf);
        }

        [Fact]
        public void TheWheelHoldsSixDifferentRewardsOfTheFinishPositionsTableLedByItsWeightedRowOrADueTutorialReward()
        {
            // Each table has one weighted row (drawn first: the winning slot) and five rows of weight 0.
            string rest = ", { 'type': 'Wheel.Soft25', 'weight': 0 }, { 'type': 'Wheel.Soft50', 'weight': 0 }, { 'type': 'Wheel.Soft75', 'weight': 0 }, "
                + "{ 'type': 'Wheel.Soft100', 'weight': 0 }, { 'type': 'Wheel.Soft150', 'weight': 0 } ] }";
            Func<string, string> table = first => "{ '$type': 'Pelsara.LaneRacers.Sheets.LootTableSheet', 'records': [ { 'type': '" + first + "', 'weight': 1 }" + rest;
            Engine.Reset();
            ServiceLocator.Instance.RemoveAll();
            data = DataFolder.Game("LootTableSheet", table("Wheel.Hard10"), "LootTableSheet_Silver", table("Wheel.Hard5"), "LootTableSheet_Bronze", table("Wheel.Soft500"));
            scene = Session.LoadLaterRun(player => player.CompletedRaces = 20);
            Runner.Step(2);
            RewardService rewards = ServiceLocator.Instance.GetInstance<RewardService>();
            Func<int, List<Reward>> wheelAt = position =>
            {
                scene.RaceController.PlayerVehicle.RaceController.SetRacePosition(position);
                scene.RaceController.PlayerVehicle.RaceController.CrossedFinishline();
                return rewards.GetWheelRewards();
            };

            foreach (var expected in new[] { (1, RewardTypes.HardCurrency, 10), (2, RewardTypes.HardCurrency, 5), (3, RewardTypes.SoftCurrency, 500), (4, RewardTypes.SoftCurrency, 500) })
            {
                List<Reward> wheel = wheelAt(expected.Item1);
                Assert.Equal(6, wheel.Count);
                Assert.Equal(6, wheel.Select(reward => reward.RewardType + ":" + reward.Value).Distinct().Count());
                Assert.Equal((expected.Item2, expected.Item3), (wheel[0].RewardType, wheel[0].Value));
            }

            Player.CompletedRaces = 3;
            List<Reward> tutorial = wheelAt(1);
            Assert.Equal(6, tutorial.Count);
            Assert.Equal(RewardTypes.CustomizationItem, tutorial[0].RewardType);
            Assert.DoesNotContain(tutorial, reward => reward.RewardType == RewardTypes.HardCurrency && reward.Value == 10);
        }

        /// <summary>
        /// With the ninth reward tutorial done, the collected first spin offers a second one for an ad: the ad stand-in
        /// grants the loaded ad's reward, which spins the wheel again without a token, and the second reward leads on to
        /// the menu; the next ad is asked for 20 s after the reward.
        /// </summary>
        [Fact]
        public void ItemsOfEqualWeightAreDrawnEquallyOften()
        {
            data = DataFolder.Temp();
            WeightedList<string> list = new WeightedList<string>();
            list.Add("first", 1);
            list.Add("second", 1);
            UnityEngine.Random.InitState(7);
            Assert.InRange(Enumerable.Range(0, 4000).Count(i => list.SelectRandom() == "first"), 1800, 2200);
        }

        [Fact]
        public void WatchingAnAdSpinsTheWheelASecondTimeAndTheNextAdIsAskedFor20SecondsLater()
        {
            RaceToTheWheel(player => player.CompletedTutorials.Add(TutorialId.NinthReward));
            Assert.True(Runner.Tap("spinButton"));
            CollectTheWheelsReward();
            int tokens = Player.SpinTokens.Amount;
            AdsService ads = ServiceLocator.Instance.GetInstance<AdsService>();
            Assert.True(ads.IsAdAvailable());

            Assert.True(Runner.Tap("watchAdButton"));
            Assert.False(ads.IsAdAvailable());
            Runner.Wait(19f);
            Assert.False(ads.IsAdAvailable());
            Runner.Wait(2f);
            Assert.True(ads.IsAdAvailable());

            CollectTheWheelsReward();
            Assert.Equal(tokens, Player.SpinTokens.Amount);
            Session.Until(() => scene.StateMachine.CurrentState is MenuState, 5);
        }
    }
}
