/*
 * Changes Time.timeScale from the tweak panel or from the F2 to F6 keys pressed while Left Shift
 * is held. Update tracks Shift through its press and release events instead of checking whether it
 * is currently held.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.TweakPanel;
using Pelsara.LaneRacers.Metagame.Challenges;
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;

[TweakableClass("General")]
public class TimeTweaks : MonoBehaviour
{
    private bool hasModifier;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            hasModifier = true;
        }

        if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            hasModifier = false;
        }

        // Without Shift held, the function keys are ignored.
        if (!hasModifier)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            ResetTimeScale();
        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
            SlowDownTime();
        }

        if (Input.GetKeyDown(KeyCode.F4))
        {
            SpeedUpTime();
        }

        if (Input.GetKeyDown(KeyCode.F5))
        {
            DoubleTimeScale();
        }

        if (Input.GetKeyDown(KeyCode.F6))
        {
            StopTime();
        }

    }

    [TweakAction]
    private void ResetTimeScale()
    {
        Time.timeScale = 1;
    }

    [TweakAction]
    private void DoubleTimeScale()
    {
        // Doubles the current value: 1 becomes 2, then 4; from 0 it stays 0.
        Time.timeScale *= 2;
    }

    [TweakAction]
    private void StopTime()
    {
        Time.timeScale = 0;
    }

    [TweakAction]
    private void SlowDownTime()
    {
        // Steps by one whole unit, e.g. 3 becomes 2 and 1 becomes 0.
        Time.timeScale--;
    }

    [TweakAction]
    private void SpeedUpTime()
    {
        // Steps by one whole unit, e.g. 1 becomes 2.
        Time.timeScale++;
    }
}
