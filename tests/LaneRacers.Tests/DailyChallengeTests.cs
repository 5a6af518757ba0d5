using System;
using System.Collections.Generic;
using System.Threading;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Lifecycle;
using Pelsara.LaneRacers.Metagame.Challenges;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.Tutorials;
using Start;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// DailyChallengeService gives the easy, medium and hard slots a challenge of their level while the
    /// menu is shown, the challenges count race events, and a claimed slot waits its level's minutes for a new
    /// one. The menu's claim buttons are the scene's DailyChallengeWidgets, one a level.
    /// </summary>
    public class DailyChallengeTests : IDisposable
    {
        private const string Easy = "Enums/4664a57324bce484688cd7483a3834da";

        private DataFolder data;
        private GameScene scene;

        public DailyChallengeTests()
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

        private static DailyChallengeDataCollection Slots
        {
            get { return Player.DailyChallengesData.DailyChallengeDataCollection; }
        }

        /// <summary>
        /// The slots fill when the menu shows; a nitro in a race counts for the medium one (a one-nitro challenge
        /// here); its widget claims it only once it is complete, back in the menu, and the slot then waits.
        /// </summary>
        [Fact]
        public void TheMenuFillsTheSlotsARaceCountsAndAClaimedSlotWaitsForItsRenewal()
        {
            data = DataFolder.Game("Enums/NitroCounterChallenge", "{ '$type': 'Pelsara.LaneRacers.Metagame.Challenges.NitroCounterChallenge', 'name': 'NitroCounterChallenge', 'target': 1 }");
            scene = Session.LoadPastFirstRun();

            Assert.IsType<CoinPickupCounterChallenge>(Slots.Easy.CurrentChallenge);
            Assert.IsType<NitroCounterChallenge>(Slots.Medium.CurrentChallenge);
            Assert.IsType<SpeedpadOrRampCounterChallenge>(Slots.Hard.CurrentChallenge);
            Transform widget = scene.WindowManager.GetWindow<Window>(WindowID.MenuWindow).transform.Find("MediumDailyChallenge");
            Assert.Equal("0/1", widget.Find("statusText").GetComponent<UnityEngine.UI.Text>().text);
            Assert.True(Runner.Tap("MediumDailyChallenge"));
            Assert.NotNull(Slots.Medium.CurrentChallenge);

            Session.Race();
            Runner.Swipe(null, new Vector2(0f, 200f));
            Runner.Wait(1f);
            Assert.Equal("1/1", Slots.Medium.CurrentChallenge.ChallengeProgressText());
            Session.QuitRace();
            Assert.True(widget.Find("claimState").gameObject.activeSelf);

            DateTime claimed = DateTime.Now;
            Assert.True(Runner.Tap("MediumDailyChallenge"));
            Runner.Step();
            Assert.Null(Slots.Medium.CurrentChallenge);
            Assert.InRange(Slots.Medium.ChallengeWaitExpiry, claimed.AddMinutes(719), claimed.AddMinutes(721));
            Assert.True(widget.Find("waitingForRefreshState").gameObject.activeSelf);
            Assert.False(widget.Find("claimState").gameObject.activeSelf);
        }

        /// <summary>
        /// The straight blocks' challenges: a car left in the centre lane crashes into the wall that starts the
        /// first one and recovers into a side lane, which holds six coins, a boost pad and a ramp; the easy slot
        /// counts the coins, the hard one the pad and the ramp.
        /// </summary>
        [Fact]
        public void ARaceMeetsCoinsABoostPadARampAndObstaclesWhichTheEasyAndHardSlotsCount()
        {
            data = DataFolder.Game();
            scene = Session.LoadPastFirstRun();
            Session.Race();
            Vehicle player = scene.RaceController.PlayerVehicle;
            List<string> states = new List<string>();
            player.StateMachine.OnTransitionEvent += (transition, from, to) => states.Add(to.GetType().Name);

            Session.Until(() => scene.StateMachine.CurrentState is PlayerCrossedFinishLineState, 20);

            Assert.Equal("CrashState", states[0]);
            Assert.Contains("JumpState", states);
            Assert.Equal(60, player.RaceController.PickedUpCoins.Amount);
            Assert.Equal("6/20", Slots.Easy.CurrentChallenge.ChallengeProgressText());
            Assert.Equal("2/15", Slots.Hard.CurrentChallenge.ChallengeProgressText());
        }

        /// <summary>
        /// A claimed slot stays empty while its wait (0.3 s here) runs, and through a race; the menu's return after
        /// the wait fills it with a new challenge.
        /// </summary>
        [Fact]
        public void AnEmptySlotIsRenewedWhenTheMenuShowsAfterItsWait()
        {
            data = DataFolder.Game(Easy, "{ '$type': 'Pelsara.LaneRacers.Metagame.Challenges.DailyChallengeLevel', 'name': 'Easy', 'tempPossibleChallenges': [ 'CoinPickupCounterChallenge' ], 'minutesForWaitExpiration': 0.005 }");
            scene = Session.LoadPastFirstRun();
            DailyChallenge old = Slots.Easy.CurrentChallenge;

            ServiceLocator.Instance.GetInstance<DailyChallengeService>().ClaimReward(Slots.Easy, DailyChallengeLevel.Easy);
            Runner.Wait(2f);
            Assert.Null(Slots.Easy.CurrentChallenge);

            Session.Race();
            Thread.Sleep(400);
            Runner.Wait(2f);
            Assert.Null(Slots.Easy.CurrentChallenge);

            Session.QuitRace();
            Assert.IsType<CoinPickupCounterChallenge>(Slots.Easy.CurrentChallenge);
            Assert.NotSame(old, Slots.Easy.CurrentChallenge);
        }

        /// <summary>
        /// The challenges are saved with the player data; at the next start the saved ones count race events
        /// again, from where they were: a nitro counts once, however long it lasts.
        /// </summary>
        [Fact]
        public void SavedChallengesCountOnAfterTheNextStart()
        {
            data = DataFolder.Game();
            scene = Session.LoadPastFirstRun();
            Session.Race();
            Runner.Swipe(null, new Vector2(0f, 200f));
            Runner.Wait(1f);
            Session.QuitRace();
            Assert.Equal("1/10", Slots.Medium.CurrentChallenge.ChallengeProgressText());
            // A claim marks the data changed; it is saved as on quit (Runner.Quit would also run the quit handlers
            // that earlier tests' data services left on ApplicationServices).
            ServiceLocator.Instance.GetInstance<DailyChallengeService>().ClaimReward(Slots.Hard, DailyChallengeLevel.Hard);
            ServiceLocator.Instance.GetInstance<BasePlayerDataService>().SaveIfDirty();

            Runner.Reset();
            ServiceLocator.Instance.RemoveAll();
            scene = GameScene.Load();
            Runner.Wait(1f);
            Assert.Equal("1/10", Slots.Medium.CurrentChallenge.ChallengeProgressText());
            Session.Race();
            Runner.Swipe(null, new Vector2(0f, 200f));
            Runner.Wait(5f);
            Assert.Equal("2/10", Slots.Medium.CurrentChallenge.ChallengeProgressText());
        }
    }
}
