using System;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Start;
using TMPro;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// PlayerLevelService of the Game scene levels the player up when the XP reaches the next row of
    /// XPLevelsAndRewardsSheet and opens the level-up window (Resources/Scene/PlayerLevelUpWindow) with the chest of
    /// rewards "LevelUpChest.&lt;display level&gt;" of RewardsSheet; collecting it opens the chest window, which hands
    /// the rewards to the present window and grants them once they have been shown. The XP comes as the podium's
    /// AddedExperienceEffect gives it: PlayerLevelService.IncreasePlayerXp.
    /// </summary>
    public class PlayerLevelTests : IDisposable
    {
        private readonly DataFolder data;
        private readonly GameScene scene;

        public PlayerLevelTests()
        {
            Engine.Reset();
            ServiceLocator.Instance.RemoveAll();
            data = DataFolder.Game();
            scene = GameScene.Load();
            Runner.Step(2);
        }

        public void Dispose()
        {
            data.Dispose();
        }

        private static PlayerData Player
        {
            get { return ServiceLocator.Instance.GetInstance<BasePlayerDataService>().PlayerData; }
        }

        private static PlayerLevelService Levels
        {
            get { return ServiceLocator.Instance.GetInstance<PlayerLevelService>(); }
        }

        private bool IsOpen(WindowID id)
        {
            return scene.WindowManager.OpenWindows.Contains(scene.WindowManager.GetWindow(id));
        }

        private static void Tap(string name)
        {
            Assert.True(Runner.Tap(name));
            Runner.Wait(1f);
        }

        [Fact]
        public void ReachingTheNextLevelsXpOpensItsChestWhoseRewardsAreGrantedOnceShown()
        {
            Player.SoftCurrency.SetAmount(0);
            Player.HardCurrency.SetAmount(0);

            Levels.IncreasePlayerXp(120);
            Runner.Wait(1f);
            Assert.Equal(1, Player.PlayerLevel.Amount);
            Assert.True(IsOpen(WindowID.PlayerLevelUpWindow));
            Assert.Equal("2", scene.WindowManager.GetWindow<Window>(WindowID.PlayerLevelUpWindow).GetComponentsInChildren<TextMeshProUGUI>().Single(t => t.name == "Level").text);

            Tap("CollectLevelUpButton");
            Assert.True(IsOpen(WindowID.ChestRewardWindow));
            Runner.Wait(2.5f);
            Assert.True(IsOpen(WindowID.PresentRewardWindow));
            Tap("continueButton");
            Assert.Equal(0, Player.SoftCurrency.Amount);
            Tap("continueButton");

            Assert.Equal(200, Player.SoftCurrency.Amount);
            Assert.Equal(10, Player.HardCurrency.Amount);
            Assert.False(IsOpen(WindowID.PresentRewardWindow));
        }

        [Fact]
        public void ALevelIsReachedAtItsCumulativeXpOneLevelAGainAndProgressIsWithinTheLevelsSpan()
        {
            // Rows: level 1 from 0 XP, level 2 from 100 (span 100), level 3 from 300 (span 200), ... 11 rows.
            Player.PlayerXp.SetAmount(99);
            Assert.False(Levels.WillPlayerLevelUp(0));
            Assert.True(Levels.WillPlayerLevelUp(1));
            Assert.Equal(0.99f, Levels.PercentPlayerLevelProgress, 3);

            Levels.IncreasePlayerXp(301);
            Assert.Equal(1, Player.PlayerLevel.Amount);
            Assert.Equal(2, Levels.CurrentDisplayLevel);
            Assert.Equal(1f, Levels.PercentPlayerLevelProgress);

            Player.PlayerXp.SetAmount(200);
            Assert.Equal(0.5f, Levels.PercentPlayerLevelProgress, 3);
            Levels.IncreasePlayerXp(99);
            Assert.Equal(1, Player.PlayerLevel.Amount);
            Levels.IncreasePlayerXp(1);
            Assert.Equal(2, Player.PlayerLevel.Amount);

            Player.PlayerLevel.SetAmount(10);
            Assert.Equal(10, Levels.CurrentDisplayLevel);
            Assert.Equal(1f, Levels.PercentPlayerLevelProgress);
        }
    }
}
