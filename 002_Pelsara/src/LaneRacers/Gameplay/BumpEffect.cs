/*
 * Spawns the pooled hitWallEffect at a front wheel when a side bump is reported: the left call
 * uses the front-left wheel and the right call the front-right one. Setup must run first, because
 * it looks up both wheel transforms.
 */
using Pelsara.LaneRacers.Effects;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public class BumpEffect : VehicleEffect
    {
        [SerializeField]
        private EffectController hitWallEffect;

        private Transform wheelFL;
        private Transform wheelFR;

        public override void Setup(Vehicle vehicle)
        {
            base.Setup(vehicle);
            wheelFL = Vehicle.VisualsController.GetTransform(VisualsTransformType.WheelFL);
            wheelFR = Vehicle.VisualsController.GetTransform(VisualsTransformType.WheelFR);
        }

        public void PlayLeftBumpEffect()
        {
            // Each call spawns a new instance, and nothing here keeps or stops it.
            EffectController leftEffect = SimplePool.Spawn(hitWallEffect);
            leftEffect.Play(wheelFL.gameObject);
        }

        public void PlayRightBumpEffect()
        {
            EffectController rightEffect = SimplePool.Spawn(hitWallEffect);
            rightEffect.Play(wheelFR.gameObject);
        }
    }
}
