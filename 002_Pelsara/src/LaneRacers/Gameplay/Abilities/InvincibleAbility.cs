/*
 * Blinks a vehicle's renderers for as long as a duration stat allows, then stops and shows them
 * again; the factory chooses which stat supplies the duration.
 */
using Pelsara.LaneRacers.Gameplay.Stats;
using System.Collections;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
    public class InvincibleAbility : VehicleAbility
    {
        private const float BLINK_DELAY = 0.2f;
        private StatsType durationStatType;

        public InvincibleAbility(Vehicle vehicle, StatsType statsType) : base(vehicle, 1)
        {
            durationStatType = statsType;
        }

        public override void Start()
        {
            base.Start();
            StartAbilityRoutine(AbilityRoutine());
            PlaySound(DeploySound, vehicle.AbilityAudioPlayer);
        }

        private IEnumerator AbilityRoutine()
        {
            var duration = vehicle.StatsContainer[durationStatType];
            float time = 0;
            int blinkCount = 0;

            while (time <= duration.CurrentValue)
            {
                // The blink index counts 0.2-second steps: at time 0.25 it is 1 and the renderers
                // hide, at 0.45 it is 2 and they show. Visibility changes only when the index
                // moves, and the duration is re-read every frame.
                int curBlinkCount = (int)(time / BLINK_DELAY);
                if (curBlinkCount != blinkCount)
                {
                    vehicle.VisualsController.SetRenderersVisible(curBlinkCount % 2 == 0);
                }

                blinkCount = curBlinkCount;
                time += Time.deltaTime;
                yield return null;
            }

            Stop();
        }

        public override void Stop()
        {
            base.Stop();
            // The vehicle ends visible even when the ability stops during a hidden step.
            vehicle.VisualsController.SetRenderersVisible(true);
        }
    }
}
