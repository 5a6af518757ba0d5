/*
 * Tests the timed spin-token credit by rewriting the saved token count and the time of the last
 * credit, then reading the count and the SpinTokenService countdowns. The menu window being shown
 * is what gates crediting. Each test starts from a fresh engine, an empty service locator, a new
 * save folder and a loaded Game scene.
 */
using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.Metagame;
using Start;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// SpinTokenService of the Game scene (30 minute interval, Resources/Scene/SpinTokenService) credits the
    /// intervals passed since the last credit, up to the maximum, when the menu is shown and then on each timed
    /// update while it stays shown (the top bar's SpinTokensWidget keeps those ticking). Time is the clock's
    /// (DateTime.Now), so the tests move the saved time of the last credit instead of waiting.
    /// </summary>
    public class SpinTokenTests : IDisposable
    {
        private readonly DataFolder data;
        private readonly GameScene scene;

        public SpinTokenTests()
        {
            // Engine and service locator are cleared before the save folder and scene are created,
            // so no service registered by an earlier test answers GetInstance; two frames then run
            // before any test reads the services.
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

        private static SpinTokenService Tokens
        {
            get { return ServiceLocator.Instance.GetInstance<SpinTokenService>(); }
        }

        private static void Held(int tokens, double minutesSinceLastCredit)
        {
            Player.SpinTokens.SetAmount(tokens);
            // Stores the Ticks of a moment that many minutes ago, so elapsed time is faked without
            // waiting.
            Player.LastTokenAllocatedDateTimeMillis = DateTime.Now.AddMinutes(-minutesSinceLastCredit).Ticks;
        }

        private static void AssertMinutes(double expected, TimeSpan actual)
        {
            // Allows 0.1 minutes either way for the clock moving between Held and the read.
            Assert.InRange(actual.TotalMinutes, expected - 0.1, expected + 0.1);
        }

        [Fact]
        public void TheMenuCreditsEachWholeIntervalPassedAndKeepsCreditingUpToTheMaximum()
        {
            // 95 minutes is three whole 30 minute intervals: 1 + 3 = 4 tokens; the test expects a
            // full 30 minutes to the next credit, so the 5 leftover minutes are not carried over.
            Held(1, 95);
            scene.WindowManager.Open(WindowID.MenuWindow);
            Runner.Wait(0.5f);
            Assert.Equal(4, Player.SpinTokens.Amount);
            AssertMinutes(30, Tokens.TimeSpanRemainingUntilNextIncrease);

            // 61 minutes is two intervals, 4 + 2 = 6, held at the maximum of 5.
            Player.LastTokenAllocatedDateTimeMillis = DateTime.Now.AddMinutes(-61).Ticks;
            Runner.Wait(2f);
            Assert.Equal(5, Player.SpinTokens.Amount);
            Assert.True(Tokens.MaxedOut);
        }

        [Fact]
        public void NothingIsCreditedWhileTheMenuIsHiddenAndTheWaitToTheMaximumCountsTheIntervalsLeft()
        {
            scene.WindowManager.Open(WindowID.MenuWindow);
            Runner.Wait(0.5f);
            // Opening the HUD hides the menu, so the 40 minutes set next earn nothing.
            scene.WindowManager.Open(WindowID.HudWindow);
            Runner.Wait(0.5f);
            Held(2, 40);
            Runner.Wait(2f);
            Assert.Equal(2, Player.SpinTokens.Amount);

            Held(2, 20);
            // 20 minutes into an interval leaves 10; three tokens short of 5 gives 10 + 30 + 30 =
            // 70 to the maximum.
            AssertMinutes(10, Tokens.TimeSpanRemainingUntilNextIncrease);
            AssertMinutes(70, Tokens.TimeSpanRemainingUntilMax);
            Held(2, 45);
            // An interval passed but not yet credited reads as 0, not the 15 minutes a modulo
            // would give.
            AssertMinutes(0, Tokens.TimeSpanRemainingUntilNextIncrease);
            Held(5, 10);
            Assert.Equal(TimeSpan.Zero, Tokens.TimeSpanRemainingUntilMax);
            Assert.True(Tokens.MaxedOut);

            Held(2, 40);
            scene.WindowManager.Open(WindowID.MenuWindow);
            Runner.Wait(0.5f);
            // Showing the menu again credits the one whole interval in 40 minutes: 2 + 1 = 3.
            Assert.Equal(3, Player.SpinTokens.Amount);
        }
    }
}
