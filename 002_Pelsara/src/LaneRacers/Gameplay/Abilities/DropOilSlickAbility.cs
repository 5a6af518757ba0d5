/*
 * Drops a series of oil slicks behind a vehicle. For each drop counted by the OilSlickDropCount
 * stat, the routine waits until the vehicle is grounded, takes a slick from the pool, sets it up
 * and registers it with the current track block's challenges. It then plays a sound and a bubble
 * effect and waits DropDelay seconds. The ability stops itself after the last drop.
 */
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.Pooling;
using System.Collections;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
    public class DropOilSlickAbility : VehicleAbility
    {
        private DropOilSlickAbilityConfig config;
        /// <summary>
        /// Built once from config.DropDelay in the constructor and reused for every wait, so later
        /// edits to the config do not change it.
        /// </summary>
        private WaitForSeconds dropDelayDuration;

        public DropOilSlickAbility(Vehicle vehicle, VehicleAbilityController controller, DropOilSlickAbilityConfig config) : base(vehicle, 0)
        {
            this.config = config;
            dropDelayDuration = new WaitForSeconds(config.DropDelay);
            IsInstantAbility = false;
        }

        public override void Start()
        {
            base.Start();

            // Start spawning Slicks
            StartAbilityRoutine(SpawnOilSlicksEnumerator());
        }

        private IEnumerator SpawnOilSlicksEnumerator()
        {
            var dropCount = vehicle.StatsContainer[StatsType.OilSlickDropCount];
            // CurrentValue is read on every pass, so a change to the stat during the routine
            // changes how many slicks drop; a value of 0 or less drops none and goes straight to
            // Stop.
            for (int i = 0; i < dropCount.CurrentValue; ++i)
            {
                bool isGrounded = vehicle.HeightController.IsGrounded;
                while (!isGrounded)
                {
                    // Wait until landing before dropping oil
                    yield return null;
                    isGrounded = vehicle.HeightController.IsGrounded;
                }

                // Spawn Slick
                OilSlick OilSlick = SimplePool.Spawn<OilSlick>(config.OilSlickPrefab);
                OilSlick.Setup(config, vehicle);
                // The slick joins the block the vehicle is on at the moment of the drop, not the
                // block it was on when the ability started.
                vehicle.PositionController.CurrentTrack.Block.Challenges.AddInstance(OilSlick.gameObject);

                // Play sound
                PlaySound(DeploySound, vehicle.AbilityAudioPlayer);

                // Spawn effect
                SpawnSlimeBubbleEffect();

                // Delay before dropping next
                yield return dropDelayDuration;
            }

            Stop();
        }

        private void SpawnSlimeBubbleEffect()
        {
            // Setup slime effect
            var controller = SimplePool.SpawnType<Effects.EffectPoolType>(Effects.EffectPoolType.SlimeBubbleEffect).GetComponent<Effects.AnimationEffectController>();
            controller.Play(vehicle.VisualsController.GetBodyRenderer().gameObject);
            // Hack to attach to back instead of center of vehicle.
            controller.SetOffset(new Vector3(0, 0, -1));
        }
    }
}
