/*
 * A projectile that follows the track like a vehicle. Setup launches it at its owner's height and
 * rocket speed, and its own state machine then drives it on each physics step. It is destroyed on
 * hitting a ramp, a colliding obstacle or another vehicle, after a delay once it crosses the
 * finish line, or on reset. Setup must run before FixedUpdate, because the state machine is
 * created there. A launch event and a per-step update event go to the injected global tracker.
 */
using System.Collections;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Effects;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.LaneRacers.TrackFollowerStates;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public class Rocket : TrackFollowController
    {
        [Inject]
        private IEventTracker globalDispatcher;
        [Inject]
        private IAudioService audioService;

        [Inject]
        private RaceController raceController;

        public Vehicle Owner { get; private set; }

        [SerializeField]
        private EffectPoolType trailEffectType;

        private EffectController trailEffect;

        [SerializeField]
        private EffectPoolType explosionEffectType;

        private EffectController explosionEffect;

        [SerializeField]
        private float destroySelfAfterFinishSeconds;

        /// <summary>
        /// The new keyword hides the inherited Component.collider property with this serialized
        /// reference.
        /// </summary>
        [SerializeField]
        private new Collider collider;

        private TrackFollowerStateMachine stateMachine;
        private AudioKeyReference impactSound;

        public void Setup(Vehicle owner, AudioKeyReference impactSound)
        {
            this.Owner = owner;
            // The vertical position is updated right after placement, so the rocket starts at the
            // owner's height before its first physics step.
            this.HeightController.Place(owner.HeightController.HeightOffset, owner.HeightController.GroundHeight);
            this.HeightController.UpdateVerticalPosition();
            
            float rocketSpeed = owner.StatsContainer[StatsType.RocketSpeed].BaseValue;
            // This must come after Owner is assigned, because it reads Owner.IsPlayer.
            this.InitializeMinimumTravelDistance();

            this.impactSound = impactSound;
            this.PositionController.SetMovementSpeed(rocketSpeed);
            this.stateMachine = new TrackFollowerStateMachine(this);
            this.stateMachine.Start();

            this.trailEffect = SimplePool.SpawnType(trailEffectType).GetComponent<EffectController>();
            this.trailEffect.Play(this.gameObject);

            this.globalDispatcher.Dispatch(this, new RocketLaunchedEvent(this));
        }

        /// <summary>
        /// The race distance the rocket must exceed before its triggers take effect.
        /// </summary>
        private float minTravelDistance = 0;

        private void InitializeMinimumTravelDistance()
        {
            if (this.Owner.IsPlayer())
            {
                this.minTravelDistance = 0;
            }
            else
            {
                // A rocket from another vehicle is inert until it passes the player's race
                // distance at launch. For example, with the player at 500, it can hit nothing
                // until its own RaceDistance is above 500.
                this.minTravelDistance = raceController.PlayerVehicle.PositionController.RaceDistance;
            }
        }

        private bool DidPassMinimumTravelDistance()
        {
            // The comparison is strict, so even a player's rocket needs some positive distance
            // before it can hit.
            return PositionController.RaceDistance > minTravelDistance;
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();
            this.stateMachine.FixedUpdate();
            this.globalDispatcher.Dispatch(this, new RocketUpdateEvent(this));
        }

        private void OnTriggerEnter(Collider collider)
        {
            // The collider is disabled by Explode and CrossedFinishLine, so later triggers are
            // ignored after either one.
            if (this.collider.enabled == false || this.DidPassMinimumTravelDistance() == false)
            {
                return;
            }

            // Colliders without a rigidbody are skipped. HandleVehicleCollision reads
            // attachedRigidbody without its own check.
            if (collider.attachedRigidbody == null)
            {
                return;
            }

            // A ramp anywhere in the hit collider's parents explodes the rocket, whatever its
            // layer.
            Ramp ramp = collider.GetComponentInParent<Ramp>();
            if(ramp != null)
            {
                this.Explode();
                return;
            }

            TrackObject trackObject = collider.GetComponent<TrackObject>();
            if(trackObject != null && collider.gameObject.layer == Layers.OBSTACLE)
            {
                Obstacle obstacle = collider.GetComponentInParent<Obstacle>();
                // GetCollisionType lets an obstacle opt out by returning None, as an oil slick
                // does for its owner.
                if (obstacle != null && obstacle.GetCollisionType(this) != ObstacleCollisionType.None)
                {
                    this.Explode();
                    return;
                }
            }

            FinishLine finishLine = collider.GetComponent<FinishLine>();
            // There is no return after the finish line, so a vehicle-layer collider on the finish
            // line is still handled below.
            if(finishLine != null)
            {
                this.CrossedFinishLine();
            }

            if(collider.gameObject.layer == Layers.VEHICLE)
            {
                HandleVehicleCollision(collider);
            }
        }

        private void HandleVehicleCollision(Collider collider)
        {
            Vehicle vehicle = collider.attachedRigidbody.GetComponent<Vehicle>();
            // The owner's own vehicle never triggers a hit.
            if(vehicle == null || vehicle == Owner)
            {
                return;
            }

            vehicle.Dispatcher.Dispatch(this, new VehicleHitRocketEvent() { Owner = Owner });
            this.Owner.Character.AnimationController.PlayCheer();

            this.Owner.Dispatcher.Dispatch<AbilityHitEvent>(this, new AbilityHitEvent(vehicle, Gameplay.Abilities.VehicleAbilityType.Rocket));

            // The hit events are dispatched before Explode, which destroys the rocket.
            this.Explode();
        }

        private void Explode()
        {
            // Stopping movement and disabling the collider come first because Destroy only takes
            // effect at the end of the frame.
            this.stateMachine.Stop();
            this.collider.enabled = false;

            // The explosion comes from the pool and is placed at the rocket's position, so it is
            // not tied to the rocket object being destroyed.
            this.explosionEffect = SimplePool.SpawnType(explosionEffectType).GetComponent<EffectController>();
            this.explosionEffect.Place(this.transform.position);

            this.explosionEffect.Play();
            if (this.impactSound != null)
            {
                this.impactSound.AudioKey.AudioContextList.Play(this.gameObject, 0, null);
            }


            // This passes false, while DestroySelf passes true.
            this.trailEffect.Stop(false);

            Object.Destroy(this.gameObject);
        }

        protected override void OnReset()
        {
            base.OnReset();
            // On reset the rocket is destroyed at once, without an explosion.
            this.DestroySelf();
        }

        private void DestroySelf()
        {
            this.trailEffect.Stop(true);
            Object.Destroy(this.gameObject);
        }

        public void CrossedFinishLine()
        {
            this.collider.enabled = false;
            // The collider is disabled at once, so the rocket can no longer hit anything during
            // the wait before destruction.
            StartCoroutine(this.DestroyAfterDelay());
        }

        private IEnumerator DestroyAfterDelay()
        {
            yield return new WaitForSeconds(this.destroySelfAfterFinishSeconds);
            this.DestroySelf();
        }
    }
}
