using System;
using System.Collections.Generic;
using System.Reflection;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.Tutorials;
using Start;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// The Game scene starting up, on a first run and on a later run from the save.
    /// </summary>
    public class StartUpTests
    {
        private const string EndedCup = "{ '$type': 'Pelsara.LaneRacers.Sheets.CupsSheet', 'records': [ { 'iD': 'Enums/efc3c68b734e06849ab5e417a5259019'," +
            " 'name': 'Cup One', 'startDate': { 'value': '2018-01-01T00:00:00' }, 'endDate': { 'value': '2018-12-31T23:59:59' }," +
            " 'cupConfig': 'Enums/0a57d4b928f51474fb99ccc143ca2380' } ] }";

        public StartUpTests()
        {
            Engine.Reset();
            ServiceLocator.Instance.RemoveAll();
        }

        [Fact]
        public void AFirstRunFillsEveryInjectedFieldAndGoesThroughInitializeToTheMenuWithCharacterSelect()
        {
            using (DataFolder.Game())
            {
                GameScene scene = GameScene.Load();
                List<string> transitions = Session.Record(scene.StateMachine);
                Runner.Step();

                Assert.Equal(new[] { "StartUpState -InitializeTransition-> MenuState" }, transitions);
                Assert.Equal(WindowState.Shown, WindowID.CharacterSelectWindow.GetWindow().State);
                Assert.NotEqual(WindowState.Shown, WindowID.MenuWindow.GetWindow().State);
                List<string> unfilled = new List<string>();
                foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
                {
                    for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                    {
                        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (field.IsDefined(typeof(InjectAttribute)) && field.GetValue(behaviour) == null)
                            {
                                unfilled.Add(type.Name + "." + field.Name);
                            }
                        }
                    }
                }

                Assert.Empty(unfilled);
            }
        }

        [Fact]
        public void ALaterRunFromTheSaveCreatesACupAndOpensTheMenuWithTheCupStartPopup()
        {
            using (DataFolder.Game())
            {
                GameScene scene = Session.LoadLaterRun();
                Runner.Step();

                Assert.IsType<MenuState>(scene.StateMachine.CurrentState);
                Assert.Equal(WindowState.Shown, WindowID.MenuWindow.GetWindow().State);
                Assert.Equal(WindowState.Shown, WindowID.CupStartWindowPopup.GetWindow().State);
                Assert.NotEqual(WindowState.Shown, WindowID.CharacterSelectWindow.GetWindow().State);
                Assert.True(ServiceLocator.Instance.GetInstance<CupsService>().HasActiveCup());
            }
        }

        /// <summary>
        /// The saved cup has ended: the menu opens with the cup end popup; once that is dismissed a new cup is
        /// made, and with no cup running in the sheet a locked one stands in.
        /// </summary>
        [Fact]
        public void AnEndedCupShowsTheEndPopupOverTheMenuAndIsReplacedWhenItCloses()
        {
            using (DataFolder.Game())
            {
                Session.LoadLaterRun();
                Runner.Step();
                Runner.Quit();
            }

            Session.Restart();
            using (DataFolder.Game("CupsSheet", EndedCup))
            {
                GameScene.Load();
                Runner.Step();
                Assert.Equal(WindowState.Shown, WindowID.MenuWindow.GetWindow().State);
                Assert.Equal(WindowState.Shown, WindowID.CupEndWindowPopup.GetWindow().State);
                Assert.Equal(CupStates.InProgress, ServiceLocator.Instance.GetInstance<BasePlayerDataService>().PlayerData.CupData.State);

                Assert.True(Runner.Tap("cancelButton"));
                Runner.Step(10);

                Assert.NotEqual(WindowState.Shown, WindowID.CupEndWindowPopup.GetWindow().State);
                Assert.NotEqual(WindowState.Shown, WindowID.CupStartWindowPopup.GetWindow().State);
                Assert.Equal(WindowState.Shown, WindowID.MenuWindow.GetWindow().State);
                Assert.Equal(CupStates.Locked, ServiceLocator.Instance.GetInstance<BasePlayerDataService>().PlayerData.CupData.State);
            }
        }
    }

    /// <summary>
    /// Starts the Game scene for the flow tests and records what its state machine does.
    /// </summary>
    internal static class Session
    {
        /// <summary>
        /// Loads the scene from a save whose first run is behind it (both tutorial races done and sign-up
        /// dismissed), written on quit by a first session; the caller steps the frames.
        /// </summary>
        public static GameScene LoadLaterRun(Action<PlayerData> change = null)
        {
            GameScene.Load();
            BasePlayerDataService save = ServiceLocator.Instance.GetInstance<BasePlayerDataService>();
            save.PlayerData.IsFirstRun = false;
            save.PlayerData.CompletedTutorials.AddRange(new[] { TutorialId.FirstRace, TutorialId.SecondRace });
            if (change != null)
            {
                change(save.PlayerData);
            }

            save.SetDirty();
            Runner.Quit();
            Restart();
            return GameScene.Load();
        }

        /// <summary>
        /// The scene with a profile past its first run (both tutorial races done), set before its first frame, at
        /// its menu a second later.
        /// </summary>
        public static GameScene LoadPastFirstRun()
        {
            GameScene scene = GameScene.Load();
            PlayerData player = ServiceLocator.Instance.GetInstance<BasePlayerDataService>().PlayerData;
            player.CompletedTutorials.Add(TutorialId.FirstRace);
            player.CompletedTutorials.Add(TutorialId.SecondRace);
            player.IsFirstRun = false;
            Runner.Wait(1f);
            return scene;
        }

        /// <summary>
        /// Taps the menu to race and waits through the countdown.
        /// </summary>
        public static void Race()
        {
            Assert.True(Runner.Tap("UIInput"));
            Runner.Wait(3f);
        }

        /// <summary>
        /// Plays the podium through as a player: taps on what it shows (a level-up's chest and its rewards, a finished
        /// challenge and its rewards, a completed tier) until the tap to continue is there, and taps that.
        /// </summary>
        public static void Podium()
        {
            (WindowID window, string button)[] taps =
            {
                (WindowID.PlayerLevelUpWindow, "CollectLevelUpButton"), (WindowID.PresentRewardWindow, "continueButton"),
                (WindowID.ChallengeCompleteWindow, "ContinueButton"), (WindowID.TierCompletedWindow, "closeButton")
            };
            Until(() =>
            {
                foreach ((WindowID window, string button) in taps)
                {
                    if (window.GetWindow().State == WindowState.Shown)
                    {
                        Runner.Tap(window.Name + "/" + button);
                    }
                }

                return Runner.Tap("tapToConfintueButton");
            }, 40);
        }

        /// <summary>
        /// Quits the race from the pause window, back to the menu.
        /// </summary>
        public static void QuitRace()
        {
            Assert.True(Runner.Tap("pauseButton"));
            Assert.True(Runner.Tap("quitRaceButton"));
            Runner.Wait(1f);
        }

        /// <summary>
        /// A new process on the same saved data.
        /// </summary>
        public static void Restart()
        {
            Runner.Reset();
            ServiceLocator.Instance.RemoveAll();
        }

        /// <summary>
        /// Steps frames until the condition holds; fails when it has not after that many seconds' worth of frames.
        /// </summary>
        public static void Until(Func<bool> done, float seconds)
        {
            for (int frames = (int)(seconds / Runner.FrameDeltaTime); !done(); frames--)
            {
                Assert.True(frames > 0, "not done within " + seconds + " s");
                Runner.Step();
            }
        }

        public static List<string> Record(GameStateMachine machine)
        {
            List<string> transitions = new List<string>();
            machine.OnTransitionEvent += (transition, from, to) => transitions.Add(from.GetType().Name + " -" + transition.GetType().Name + "-> " + to.GetType().Name);
            return transitions;
        }
    }
}
