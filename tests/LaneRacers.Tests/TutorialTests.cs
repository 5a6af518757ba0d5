/*
 * Drives the game through its first-run flow and the tutorial rewards with taps, swipes and typed
 * text, then checks the player data, the windows and the game state machine's recorded
 * transitions. Each test loads the Game scene in a fresh data folder; later-run tests edit the
 * saved player data before the load. The constructor clears the engine and the service locator
 * before each test.
 */
using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.TrackGeneration;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.UI;
using Pelsara.LaneRacers.UI.Widgets;
using Start;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// The first-run flow with its two tutorial races, and the tutorial rewards.
    /// </summary>
    public class TutorialTests
    {
        public TutorialTests()
        {
            // xUnit makes a new instance for every test, so each one starts with no services left
            // from another test's scene.
            Engine.Reset();
            ServiceLocator.Instance.RemoveAll();
        }

        [Fact]
        public void AFirstRunGoesFromCharacterSelectThroughTwoTutorialRacesAndComicsToSignUpAndTheMenu()
        {
            using (DataFolder.Game())
            {
                GameScene scene = GameScene.Load();
                // Recording starts before the first step, so the start-up transition is captured
                // too.
                List<string> transitions = Session.Record(scene.StateMachine);
                Runner.Step();
                Runner.FrameDeltaTime = 0.1f;
                PlayerData data = ServiceLocator.Instance.GetInstance<BasePlayerDataService>().PlayerData;

                // Character select's finish button, then continue, starts the first tutorial race.
                Assert.True(Runner.Tap("finishButton"));
                Assert.True(Runner.Tap("ContinueButton"));
                // The race spawns as many opponents as the first tutorial track asset defines.
                Assert.Equal(Resources.Load<TrackDefinition>("Tracks/FirstTutorialTrack").AI.Length, scene.RaceController.AiVehicles.Count);

                // The first race's tutorial block opens each tip in turn, which slows time until the input it asks
                // for; the pickups before the last tip hand out the rocket whose launch by the tap ends its trigger.
                Window tip = scene.WindowManager.GetWindow<Window>(WindowID.GameplayTutorialWindow);
                // Typed commands such as "swipe left" or "tap UIInput" are run as player input.
                InputLoop typed = new InputLoop();
                foreach (string[] step in new[]
                {
                    new[] { "SwapLaneLeftTutorial", "swipe left" }, new[] { "SwapLaneRightTutorial", "swipe right" },
                    new[] { "BoostTutorial", "swipe up" }, new[] { "UsePickupTutorial", "tap UIInput" }
                })
                {
                    // Each tip must be shown with time slowed below half speed before its input is
                    // sent, within 30 s.
                    Session.Until(() => tip.State == WindowState.Shown && Time.timeScale < 0.5f, 30);
                    Assert.True(tip.transform.Find(step[0]).gameObject.activeSelf, step[0]);
                    typed.Execute(step[1]);
                    // The asked-for input closes the tip.
                    Assert.NotEqual(WindowState.Shown, tip.State);
                }

                // After the last tip no tutorial trigger remains in the scene.
                Assert.Empty(Object.FindObjectsOfType<GameplayTutorialTrigger>());
                Runner.Wait(1f);
                // A second after the last tip, time runs at normal speed again.
                Assert.Equal(1f, Time.timeScale);
                // The wait ends once the continue button can be tapped, which happens when the
                // race is over.
                Session.Until(() => Runner.Tap("ContinueButton"), 30);
                Assert.Equal(new[] { TutorialId.FirstRace }, data.CompletedTutorials);
                Assert.Equal(Resources.Load<TrackDefinition>("Tracks/SecondTutorialTrack").AI.Length, scene.RaceController.AiVehicles.Count);
                Session.Until(() => Runner.Tap("ContinueButton"), 30);
                // The first run lasts until sign-up, after both tutorial races.
                Assert.True(data.IsFirstRun);

                SignupWindow signup = scene.WindowManager.GetWindow<Window>(WindowID.SignupWindow).GetComponent<SignupWindow>();
                Assert.True(Runner.Type("Ana"));
                // The sign-up button is tapped by the name of its instance object.
                Assert.True(Runner.Tap(signup.GetComponentInChildren<ButtonSubPrefab>().InstanceGameObject.name));

                Assert.False(data.IsFirstRun);
                Assert.Equal("Ana", data.UserName);
                // Sign-up completes the second race's tutorial and ends the first run.
                Assert.Equal(new[] { TutorialId.FirstRace, TutorialId.SecondRace }, data.CompletedTutorials);
                Assert.Equal(WindowState.Shown, WindowID.MenuWindow.GetWindow().State);
                string[] tutorialRace =
                {
                    "MenuState -StartRaceTransition-> CountdownState", "CountdownState -PlayTransition-> PlayState",
                    "PlayState -PlayerCrossedFinishLineTransition-> PlayerCrossedFinishLineState",
                    "PlayerCrossedFinishLineState -FinishedRaceTransition-> FinishedRaceState", "FinishedRaceState -EndRaceTransition-> ResetState",
                    "ResetState -ResetTransition-> MenuState"
                };
                // Start-up once, then the six transitions of one race twice for the two tutorial
                // races, with no other state between them.
                Assert.Equal(new[] { "StartUpState -InitializeTransition-> MenuState" }.Concat(tutorialRace).Concat(tutorialRace), transitions);
            }
        }

        /// <summary>
        /// Entering the menu grants the rewards of the tutorial steps whose win count has been passed, and marks
        /// them done so the next start does not grant them again.
        /// </summary>
        [Fact]
        public void MissedTutorialRewardsAreGrantedOnceOnEnteringTheMenu()
        {
            using (DataFolder.Game())
            {
                int softCurrency = 0;
                Session.LoadLaterRun(data =>
                {
                    // Two completed races pass the win counts of the first two reward steps, which
                    // together grant 200 soft currency.
                    data.CompletedRaces = 2;
                    softCurrency = data.SoftCurrency.Amount;
                });
                Runner.Step();
                PlayerData granted = ServiceLocator.Instance.GetInstance<BasePlayerDataService>().PlayerData;
                Assert.Equal(softCurrency + 200, granted.SoftCurrency.Amount);
                Assert.Equal(new[] { TutorialId.FirstRace, TutorialId.SecondRace, TutorialId.FirstReward, TutorialId.SecondReward }, granted.CompletedTutorials);
                // The quit saves the granted data, which the restart and the next load read back.
                Runner.Quit();

                Session.Restart();
                GameScene.Load();
                Runner.Step();
                PlayerData again = ServiceLocator.Instance.GetInstance<BasePlayerDataService>().PlayerData;
                // The currency is unchanged and the count still four, so nothing was granted a
                // second time.
                Assert.Equal(softCurrency + 200, again.SoftCurrency.Amount);
                Assert.Equal(4, again.CompletedTutorials.Count);
            }
        }

        /// <summary>
        /// The race that brings the completed races to a tutorial reward's win count puts that reward first on the
        /// wheel, where the spin lands, with its tutorial active; collecting it completes the tutorial.
        /// </summary>
        [Fact]
        public void TheRaceReachingATutorialRewardsWinCountSpinsThatRewardAndCompletesItsTutorial()
        {
            using (DataFolder.Game())
            {
                GameScene scene = Session.LoadLaterRun(data =>
                {
                    data.CompletedRaces = 2;
                    // With the first two rewards already done, only the next reward step is left
                    // for this race to reach.
                    data.CompletedTutorials.AddRange(new[] { TutorialId.FirstReward, TutorialId.SecondReward });
                });
                Runner.Step();
                Runner.FrameDeltaTime = 0.1f;
                TutorialService tutorials = ServiceLocator.Instance.GetInstance<TutorialService>();
                Runner.Tap("UIInput");
                Session.Podium();
                Session.Until(() => scene.StateMachine.CurrentState is PostRaceRewardsState, 5);
                // The third reward's tutorial is active before the spin and not yet completed.
                Assert.True(tutorials.HasActiveTutorial());
                Assert.False(tutorials.DidCompleteTutorial(TutorialId.ThirdReward));

                // TutorialReward.3: five army hats, which no loot table holds.
                CustomizationItem hat = Resources.Load<CustomizationItem>("Enums/a86202a01e71d5941b3d43e77c863d2a");
                CharacterClothingCollection clothing = ServiceLocator.Instance.GetInstance<BasePlayerDataService>().PlayerData.CharacterClothingCollection;
                // Before the spin the player holds no copy of the hat.
                Assert.Equal(0, clothing.Get(hat).Duplicates.Amount);

                Assert.True(Runner.Tap("spinButton"));
                // The continue button becomes tappable once the spin has landed, within 20 s.
                Session.Until(() => Runner.Tap("continueButton"), 20);
                Assert.Equal(5, clothing.Get(hat).Duplicates.Amount);
                Assert.True(tutorials.DidCompleteTutorial(TutorialId.ThirdReward));
                Assert.False(tutorials.HasActiveTutorial());
                // Collecting the reward completes only the third step; the fourth stays open.
                Assert.False(tutorials.DidCompleteTutorial(TutorialId.FourthReward));
            }
        }
    }
}
