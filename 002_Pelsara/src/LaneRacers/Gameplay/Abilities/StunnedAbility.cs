/*
 * Applies a timed stun to a vehicle. On Start it plays the stunned animation, adds a negative
 * percentage modifier to movement speed, spawns a pooled star effect on the driver transform and
 * starts a timer routine. When StunnedDuration seconds have passed, Stop undoes each of those
 * steps and returns the animation to the race-start state. Slowdown and duration are read once
 * from the vehicle's base stats at construction.
 */
using Pelsara.LaneRacers.Effects;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
    public class StunnedAbility : VehicleAbility
    {
        /// <summary>
        /// Created once in the constructor and reused, so the instance added in Start is the same
        /// one RemoveModifier finds in Stop.
        /// </summary>
        private StatModifierPercentage slowdownModifier = null;

        private EffectController pooledEffects = null;

        private float slowdownValue;

        private float duration;

        public StunnedAbility(Vehicle vehicle, VehicleAbilityController controller) : base(vehicle, 1)
        {
            this.vehicle = vehicle;

            slowdownValue = vehicle.StatsContainer[StatsType.StunnedSlowdownValue].BaseValue;
            // Forces the slowdown negative, so a stat of 30 becomes -30; an already negative value
            // is kept as it is.
            if (slowdownValue > 0)
            {
                slowdownValue *= -1;
            }
            
            duration = vehicle.StatsContainer[StatsType.StunnedDuration].BaseValue;


            slowdownModifier = new StatModifierPercentage(slowdownValue);
        }
        
        public override void Start()
        {
            base.Start();
            // A disabled ability is not started by the base, so nothing is applied.
            if (AbilityState != AbilityState.Active)
            {
                return;
            }

            vehicle.AnimationController.PlayStunned();            
            vehicle.StatsContainer[StatsType.MovementSpeed].AddModifier(slowdownModifier);

            pooledEffects = SimplePool.SpawnType<EffectPoolType>(EffectPoolType.StunnedStars).GetComponent<EffectController>();
            var driver = vehicle.VisualsController.GetTransform(VisualsTransformType.Driver);
            pooledEffects.Play(driver.gameObject);

            StartAbilityRoutine(StunnedAbilityEnumerator());

            PlaySound(DeploySound, vehicle.AbilityAudioPlayer);
        }

        /// <summary>
        /// Left empty, so a trigger that arrives while the stun is Active neither extends nor
        /// restarts it.
        /// </summary>
        public override void Restart()
        {
            
        }

        private System.Collections.IEnumerator StunnedAbilityEnumerator()
        {
            yield return new WaitForSeconds(duration);

            Stop();
        }
        
        public override void Stop()
        {
            base.Stop();
            
            vehicle.StatsContainer[StatsType.MovementSpeed].RemoveModifier(slowdownModifier);
            pooledEffects.Stop();
            vehicle.AnimationController.StopStunned();
            vehicle.AnimationController.PlayStartRace();
        }
    }
}
