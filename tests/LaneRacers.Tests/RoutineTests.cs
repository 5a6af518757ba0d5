using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Pelsara.Framework.Routines;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// Routines and tweens as the race states use them: CountdownState's timed wait, the widget
    /// animations' UpdateSeconds and SwitchLaneState's fixed-update lane tween. (CountdownState's own
    /// 2.33 s wait is tested in RaceTests.)
    /// </summary>
    public class RoutineTests
    {
        public RoutineTests()
        {
            Engine.Reset();
            // All waits below are counted in these 0.1 s frames.
            Runner.FrameDeltaTime = 0.1f;
        }

        /// <summary>
        /// The wait is started from an Update that runs before the routines' own, as the game's state
        /// machine enters CountdownState.
        /// </summary>
        [Fact]
        public void WaitFiresAfterItsTimeNotBeforeAndNeverOnceStopped()
        {
            StateMachine machine = new GameObject("StateMachine").AddComponent<StateMachine>();
            bool stoppedFired = false;
            // Started outside any Update and stopped after 4 steps (0.4 s), short of its 0.5 s.
            Routine stopped = Routine.WaitForSeconds(0.5f, () => stoppedFired = true);

            Runner.Step(4);
            stopped.Stop();
            // The step in which a wait begins does not count toward it. The machine's 0.5 s wait,
            // begun in step 1, has not fired after step 5 and fires on step 6.
            Runner.Step();
            Assert.False(machine.fired);
            Assert.False(stoppedFired);
            Runner.Step();

            Assert.True(machine.fired);
            Assert.True(stopped.Stopped);
        }

        private class StateMachine : MonoBehaviour
        {
            public bool fired;
            private bool entered;

            private void Update()
            {
                if (!entered)
                {
                    entered = true;
                    Routine.WaitForSeconds(0.5f, () => fired = true);
                }
            }
        }

        [Fact]
        public void UpdateSecondsTicksUntilNormalizedTimeIsExactlyOneThenCompletesOnce()
        {
            List<float> ticks = new List<float>();
            int completions = 0;
            // 2.5 s at 0.1 s frames gives 25 ticks: the first at 0.1 / 2.5 = 0.04, the last at
            // exactly 1. The 5 further steps add none.
            Routine routine = Routine.UpdateSeconds(2.5f, timer => ticks.Add(timer.NormalizedTime), () => completions++);

            Runner.Step(30);

            Assert.Equal(25, ticks.Count);
            Assert.Equal(0.04f, ticks[0], 4);
            Assert.Equal(1f, ticks[24]);
            Assert.Equal(1, completions);
            Assert.True(routine.Ended);
            // Ending by running out leaves Stopped false; only Stop sets it.
            Assert.False(routine.Stopped);
        }

        [Fact]
        public void NestedEnumeratorsAndRoutinesRunInsideTheirParentAndStopWithIt()
        {
            List<string> log = new List<string>();
            List<string> stoppedLog = new List<string>();
            // Start runs at once up to the first real pause, through the nested Child up to its
            // yield return null.
            Routine parent = Routine.Start(Parent(log));
            Routine stopped = Routine.Start(Parent(stoppedLog));
            Assert.Equal(new[] { "parent", "child" }, log);
            // Stopping the parent also stops its running child, so "child done" never appears in
            // stoppedLog.
            stopped.Stop();

            Runner.Step();
            // One step resumes Child to its end and carries the parent straight on to its next
            // yield.
            Assert.Equal(new[] { "parent", "child", "child done", "wait" }, log);
            // The 0.3 s wait began in the previous step. Two steps (0.2 s) are not enough and the
            // third ends it.
            Runner.Step(2);
            Assert.False(parent.Ended);
            Runner.Step();

            Assert.Equal("after wait", log[log.Count - 1]);
            Assert.True(parent.Ended);
            Assert.Equal(new[] { "parent", "child" }, stoppedLog);
        }

        private static IEnumerator Parent(List<string> log)
        {
            log.Add("parent");
            yield return Child(log);
            log.Add("wait");
            // Yielding a Routine makes the parent wait until that routine ends.
            yield return Routine.WaitForSeconds(0.3f, null);
            log.Add("after wait");
        }

        private static IEnumerator Child(List<string> log)
        {
            log.Add("child");
            yield return null;
            log.Add("child done");
        }

        [Fact]
        public void LaneTweenMovesOnlyOnFixedStepsAndCompletesAtItsEnd()
        {
            Runner.FrameDeltaTime = 0.01f;
            float lanePosition = -0.3f;
            bool completed = false;
            // SetUpdate(Fixed) moves the tween only in fixed updates, so at 0.01 s frames the
            // first step leaves it untouched and it completes on the twelfth.
            DOTween.To(() => lanePosition, value => lanePosition = value, -1f, 0.12f)
                .SetEase(Ease.OutQuad).SetUpdate(DG.Tweening.UpdateType.Fixed).OnComplete(() => completed = true);

            Runner.Step();
            Assert.Equal(-0.3f, lanePosition);
            Runner.Step(10);
            Assert.False(completed);
            // OutQuad slows toward the end, so one step short of completion the value is already
            // close to -1 without having reached it.
            Assert.InRange(lanePosition, -0.99f, -0.9f);
            Runner.Step();

            Assert.True(completed);
            Assert.Equal(-1f, lanePosition);
        }
    }
}
