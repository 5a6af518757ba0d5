/*
 * Each test resets the engine, clears the ServiceLocator and loads the game data. It then loads
 * the game scene as a later run with Session.LoadLaterRun and starts a race by tapping UIInput.
 * Runner.FrameDeltaTime sets the simulated frame length, and Session.Record collects state-machine
 * transitions as "From -Transition-> To" strings. Session.Until repeats its action until it
 * succeeds. Outcomes are checked through the state machine, the window states, Time.timeScale, the
 * player data found in the ServiceLocator and the race controller.
 */
using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.StateMachine.Game;
using Start;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// A race of a later run, from the menu tap to the menu again, and quitting from the pause window.
    /// </summary>
    public class RaceTests
    {
        public RaceTests()
        {
            Engine.Reset();
            // Without this, GetInstance could return services left over from an earlier test's
            // scene.
            ServiceLocator.Instance.RemoveAll();
        }

        [Fact]
        public void ARaceFromTheMenuTapCountsDownRacesToTheFinishAndReturnsThroughPodiumAndRewardsToTheMenu()
        {
            using (DataFolder.Game())
            {
                GameScene scene = Session.LoadLaterRun();
                Runner.Step();
                List<string> transitions = Session.Record(scene.StateMachine);
                // Frames of 0.1 s let the race reach the finish in fewer steps.
                Runner.FrameDeltaTime = 0.1f;

                Assert.True(Runner.Tap("UIInput"));
                Session.Podium();
                Session.Until(() => Runner.Tap("spinButton"), 5);
                Session.Until(() => Runner.Tap("continueButton"), 20);
                // Keeps tapping until one lands and the machine is back in MenuState.
                Session.Until(() => Runner.Tap("continueButton") && scene.StateMachine.CurrentState is MenuState, 5);

                Assert.Equal(new[]
                {
                    "MenuState -StartRaceTransition-> CountdownState", "CountdownState -PlayTransition-> PlayState",
                    "PlayState -PlayerCrossedFinishLineTransition-> PlayerCrossedFinishLineState",
                    "PlayerCrossedFinishLineState -FinishedRaceTransition-> FinishedRaceState",
                    "FinishedRaceState -PostRaceToRewardsTransition-> PostRaceRewardsState",
                    "PostRaceRewardsState -PostRaceRewardsCompleteTransition-> ResetState", "ResetState -ResetTransition-> MenuState"
                }, transitions);
                // A finished race counts once toward CompletedRaces.
                Assert.Equal(1, ServiceLocator.Instance.GetInstance<BasePlayerDataService>().PlayerData.CompletedRaces);
                Assert.Equal(WindowState.Shown, WindowID.MenuWindow.GetWindow().State);

                // The podium gave its drivers back to the race's own vehicles: the next race's cars each hold one.
                Session.Race();
                RaceController race = scene.RaceController;
                Assert.Same(race.PlayerCharacter, race.PlayerVehicle.Character);
                // There are as many distinct characters as vehicles, so no two cars share a
                // driver.
                Assert.Equal(race.Vehicles.Count, race.Vehicles.Select(vehicle => vehicle.Character).Distinct().Count());
            }
        }

        /// <summary>
        /// CountdownState waits NEW_COUNTDOWN_DURATION (2.33 s, the start cinematic's length), then enters play and
        /// gives the player its start speed.
        /// </summary>
        [Fact]
        public void TheCountdownLastsTwoPointThreeThreeSecondsThenThePlayerStartsAtItsStartSpeed()
        {
            using (DataFolder.Game())
            {
                GameScene scene = Session.LoadLaterRun();
                Runner.Step();
                // Frames of 0.01 s let the countdown be measured to within one frame.
                Runner.FrameDeltaTime = 0.01f;
                List<float> times = new List<float>();
                // Records the time of each transition: times[0] is menu to countdown, and times[1]
                // is countdown to play.
                scene.StateMachine.OnTransitionEvent += (transition, from, to) => times.Add(Time.time);
                Runner.Tap("UIInput");
                Assert.IsType<CountdownState>(scene.StateMachine.CurrentState);

                Session.Until(() => scene.StateMachine.CurrentState is PlayState, 3);

                // The range allows entering play up to one 0.01 s frame late, plus rounding. For
                // example, 2.34 s passes because it is below 2.341.
                Assert.InRange(times[1] - times[0], 2.33f - 0.001f, 2.33f + 0.011f);
                Assert.Equal(CountdownState.VEHICLE_START_SPEED, scene.RaceController.PlayerVehicle.StatsContainer[StatsType.MovementSpeed].CurrentValue);
            }
        }

        [Fact]
        public void QuittingFromThePauseWindowResumesTimeBreaksTheStreakAndResetsTheRaceToTheMenu()
        {
            using (DataFolder.Game())
            {
                // A streak of 3 is set before loading, so its reset to 0 after quitting shows.
                GameScene scene = Session.LoadLaterRun(data => data.WinStreak = 3);
                Runner.Step();
                Runner.FrameDeltaTime = 0.1f;
                Runner.Tap("UIInput");
                // Three seconds covers the 2.33 s countdown, and the next second of play must move
                // the player more than 5 units.
                Runner.Wait(3);
                float start = scene.RaceController.PlayerVehicle.PositionController.RaceDistance;
                Runner.Wait(1);
                Assert.True(scene.RaceController.PlayerVehicle.PositionController.RaceDistance > start + 5f);
                // Recording starts only now, so just the quit's transitions are listed.
                List<string> transitions = Session.Record(scene.StateMachine);

                Assert.True(Runner.Tap("pauseButton"));
                // A step lets the pause window show and time stop.
                Runner.Step();
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal(WindowState.Shown, WindowID.PauseWindow.GetWindow().State);
                Assert.True(Runner.Tap("quitRaceButton"));
                Runner.Step();

                // Quitting goes straight from play to ResetState and then to the menu, skipping
                // the finish and reward states.
                Assert.Equal(new[] { "PlayState -QuitRaceTransition-> ResetState", "ResetState -ResetTransition-> MenuState" }, transitions);
                Assert.False(scene.StateMachine.GetState<PlayState>().IsCurrentState, "the state left before ResetState passed on is no longer current");
                Assert.Equal(1f, Time.timeScale);
                Assert.NotEqual(WindowState.Shown, WindowID.PauseWindow.GetWindow().State);
                Assert.Equal(WindowState.Shown, WindowID.MenuWindow.GetWindow().State);
                PlayerData data = ServiceLocator.Instance.GetInstance<BasePlayerDataService>().PlayerData;
                Assert.Equal(0, data.WinStreak);
                // A quit race doesn't count as completed.
                Assert.Equal(0, data.CompletedRaces);
                // The new race's distance is below the value taken 3 s into the last one.
                Assert.True(scene.RaceController.PlayerVehicle.PositionController.RaceDistance < start, "a new race waits at the start line");
            }
        }
    }
}
