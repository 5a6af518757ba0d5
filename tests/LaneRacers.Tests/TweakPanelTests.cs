/*
 * Checks the tweak panel by capturing console output, where each drawn label appears as a line
 * starting with "[GUI]", and by clicking buttons through Runner. xUnit creates a new instance for
 * each test, so the constructor resets the engine and service locator and redirects Console.Out
 * before every test. Dispose then puts the previous writer back.
 */
using System;
using System.IO;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.TweakPanel;
using Start;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// The IMGUI tweak panel, opened with the console's `tp` command.
    /// </summary>
    public class TweakPanelTests : IDisposable
    {
        /// <summary>
        /// Saved so Dispose can restore it; without that, later code would keep writing into this
        /// test's StringWriter.
        /// </summary>
        private readonly TextWriter previousOutput = Console.Out;
        /// <summary>
        /// Collects everything written to the console, including the "[GUI]" lines the assertions
        /// search for.
        /// </summary>
        private readonly StringWriter output = new StringWriter();

        public TweakPanelTests()
        {
            Engine.Reset();
            ServiceLocator.Instance.RemoveAll();
            Console.SetOut(output);
        }

        public void Dispose()
        {
            Console.SetOut(previousOutput);
        }

        /// <summary>
        /// The scene's hidden panel opens on `tp` typed to the start program; an action button of a scene service
        /// runs it and the panel shows the service's fields read again.
        /// </summary>
        [Fact]
        public void TpOpensThePanelWhereAnActionRunsAndTheFieldsShowItsResult()
        {
            using (DataFolder.Game())
            {
                GameScene.Load();
                Runner.Step();
                // No GUI line has been written yet, which shows the panel starts hidden.
                Assert.DoesNotContain("[GUI]", output.ToString());

                Assert.True(new InputLoop().Execute("tp"));
                Runner.ClickGUI("General");
                Runner.Step();
                Assert.Contains("[GUI] Label: Status: Not logged in", output.ToString());
                Runner.ClickGUI("Login");
                Runner.Step();

                // Output accumulates, so "Not logged in" is still there; this checks that the new
                // status was drawn after the Login click and the next step.
                Assert.Contains("[GUI] Label: Status: Logged in", output.ToString());
            }
        }

        [Fact]
        public void SceneClassesAreListedByGroupAFailingActionIsLoggedAndCloseHidesThePanel()
        {
            // The panel is built directly, so the counter is registered by hand rather than found
            // in the scene.
            ReflectiveTweakPanel panel = new GameObject("TweakPanel").AddComponent<ReflectiveTweakPanel>();
            LapCounter counter = new LapCounter();
            panel.RegisterTweakableObject(counter);
            new GameObject("TimeTweaks").AddComponent<TimeTweaks>();
            Runner.Step();
            Assert.Contains("[GUI] Label: Tweaks: General", output.ToString());
            // The counter's field is not drawn until its entry is selected.
            Assert.DoesNotContain("laps", output.ToString());

            Runner.ClickGUI("DoubleTimeScale");
            // Checked straight after the click, with no Step in between.
            Assert.Equal(2f, Time.timeScale);
            Runner.ClickGUI("LapCounter");
            Runner.ClickGUI("Crash");
            Runner.Step();
            Assert.Contains("crashed", output.ToString());
            // The -1 assigned before the throw is still shown, so the panel keeps drawing after
            // the action fails.
            Assert.Contains("[GUI] Label: laps: -1", output.ToString());

            Runner.ClickGUI("Close Tweak Panel");
            Assert.False(panel.IsOpen());
        }

        /// <summary>
        /// Test object with one tweakable field and one private action that changes the field and
        /// then throws.
        /// </summary>
        private class LapCounter
        {
            [TweakableField]
            public int laps;

            [TweakAction]
            private void Crash()
            {
                laps = -1;
                throw new InvalidOperationException("crashed");
            }
        }
    }
}
