/*
 * Lifts a vehicle for three seconds. The routine plays a start effect on the vehicle and a hover
 * effect on each wheel transform that exists, sets the height controller's ability offset to 1,
 * waits, then calls Stop. Stop sets the offset back to 0, stops the wheel effects and forgets
 * them.
 */
using Pelsara.LaneRacers.Effects;
using Pelsara.Pooling;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
    public class HoverAbility : VehicleAbility
    {
        private float hoverHeight = 1f;
        /// <summary>
        /// A fixed three-second wait, reused by every run of this instance.
        /// </summary>
        private WaitForSeconds hoverTimeYield = new WaitForSeconds(3);
        /// <summary>
        /// Holds only the wheel effects so that Stop can end them; the start effect is not kept
        /// here, so Stop does not stop it.
        /// </summary>
        private List<EffectController> effectControllers = new List<EffectController>();

        public HoverAbility(Vehicle vehicle, VehicleAbilityController controller) : base(vehicle, 0) { }

        public override void Start()
        {
            base.Start();

            StartAbilityRoutine(HoverEnumerator());
            PlaySound(DeploySound, vehicle.AbilityAudioPlayer);
        }

        private IEnumerator HoverEnumerator()
        {
            // Turn on hover fx
            var controller = SimplePool.SpawnType<EffectPoolType>(EffectPoolType.HoverStartEffect).GetComponent<EffectController>();
            controller.Play(vehicle.gameObject);
            StartHoverEffect(VisualsTransformType.WheelBL);
            StartHoverEffect(VisualsTransformType.WheelFL);
            StartHoverEffect(VisualsTransformType.WheelBR);
            StartHoverEffect(VisualsTransformType.WheelFR);
            // Elevate vehicle
            this.vehicle.HeightController.AbilityHeightOffset = hoverHeight;

            yield return hoverTimeYield;
            Stop();
        }

        private void StartHoverEffect(VisualsTransformType transformType)
        {
            Transform wheelTransform = vehicle.VisualsController.GetTransform(transformType);
            // A vehicle without this wheel transform gets no effect for it, so the list can hold
            // fewer than four controllers.
            if (wheelTransform == null)
            {
                return;
            }
            // Turn on hover fx
            var controller = SimplePool.SpawnType<EffectPoolType>(EffectPoolType.HoverEffect).GetComponent<EffectController>();
            controller.Play(wheelTransform.gameObject);
            effectControllers.Add(controller);
        }

        public override void Stop()
        {
            base.Stop();

            // Reset vehicle height
            vehicle.HeightController.AbilityHeightOffset = 0f;

            // Stop all effects
            for (int i = 0; i < effectControllers.Count; ++i)
            {
                effectControllers[i].Stop();
            }
            // Clearing lets the next Start fill the list again without stopping old controllers a
            // second time.
            effectControllers.Clear();
        }
    }
}
