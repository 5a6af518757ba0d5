/*
 * Decides how a vehicle or rocket that touches this obstacle is hit, and fans the result out to
 * events, audio and child hit receivers. Vehicle contacts arrive through the VehicleTrackCollider
 * enter and stay callbacks; rockets arrive through Unity's trigger. GetCollisionType is the single
 * classifier, and OnHit only flags the obstacle, while LateUpdate turns off its collider at the
 * end of the frame. OnDespawn re-arms it when it comes back from the pool. TrackHeightController
 * calls IgnoreTarget when a vehicle lands on top, so the vehicle is not also hit by the obstacle.
 */
using System.Collections.Generic;
using UnityEngine;
using Pelsara.LaneRacers.Blocks;
using Pelsara.Pooling;
using Pelsara.LaneRacers.Events;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Gameplay.Abilities;

namespace Pelsara.LaneRacers.Gameplay
{
    public class Obstacle : MonoBehaviour, IOnDespawn
    {
        [SerializeField]
        private ObstacleType obstacleType = ObstacleType.Solid;
        public ObstacleType ObstacleType
        {
            get
            {
                return this.obstacleType;
            }
        }
        [SerializeField]
        private bool singleHit;
        /// <summary>
        /// Sibling TrackObject; it says which lanes the obstacle fills.
        /// </summary>
        public TrackObject TrackObject { get; private set; }
        
        /// <summary>
        /// Set in LateUpdate after a single-hit or destroying contact; it keeps GetCollisionType at
        /// None until OnDespawn clears it.
        /// </summary>
        private bool isHit;
        /// <summary>
        /// Blocks further hits for the rest of the frame in which OnHit ran, before isHit and the
        /// disabled collider take effect.
        /// </summary>
        private bool toBeDisabledOnLateUpdate;
        private Collider obstacleCollider;
        /// <summary>
        /// Vehicles currently standing on this obstacle; they are never classified as hitting it.
        /// </summary>
        private HashSet<TrackFollowController> ignoreTargets;
        private VehicleTrackCollider trackCollider;

        /// <summary>
        /// Collected once, inactive children included, so animators and effects on disabled child
        /// objects still receive hits.
        /// </summary>
        private IObstacleHitReceiver[] obstacleHitReceivers;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
            this.TrackObject = base.GetComponent<TrackObject>();
            this.trackCollider = base.GetComponent<VehicleTrackCollider>();
            this.obstacleCollider = base.GetComponent<Collider>();
            this.obstacleHitReceivers = base.GetComponentsInChildren<IObstacleHitReceiver>(true);
            this.ignoreTargets = new HashSet<TrackFollowController>();
            // Enter counts as the hit itself; stay only re-sends the hit event.
            this.trackCollider.OnVehicleEnterCallback += new System.Action<Vehicle>(this.OnVehicleHitEvent);
            this.trackCollider.OnVehicleStayCallback += new System.Action<Vehicle>(this.OnVehicleStayEvent);
        }


        /// <summary>
        /// Handles rockets only. It flags the obstacle and notifies receivers, but sends no vehicle
        /// event and plays no audio.
        /// </summary>
        private void OnTriggerEnter(Collider collider)
        {
            var rocket = collider.GetComponentInParent<Rocket>();
            if (rocket == null)
            {
                return;
            }

            var collisionType = this.GetCollisionType(rocket);
            if (collisionType == ObstacleCollisionType.None)
            {
                return;
            }

            this.OnHit(collisionType);
            this.HitReceivers(collisionType, rocket.PositionController);
        }

        /// <summary>
        /// Runs while a vehicle stays inside. It re-dispatches the event each call the
        /// classification is not None, without flagging the obstacle or touching receivers.
        /// </summary>
        private void OnVehicleStayEvent(Vehicle vehicle)
        {
            var collisionType = this.GetCollisionType(vehicle);
            if (collisionType == ObstacleCollisionType.None)
            {
                return;
            }
            this.DispatchHitEvent(collisionType, vehicle);
        }

        /// <summary>
        /// Deferred to LateUpdate so every contact handler running in the same frame still sees the
        /// obstacle as hittable through toBeDisabledOnLateUpdate, not through a collider that
        /// vanished mid-frame.
        /// </summary>
        private void LateUpdate()
        {
            if (this.toBeDisabledOnLateUpdate)
            {
                this.isHit = true;
                this.toBeDisabledOnLateUpdate = false;
                this.obstacleCollider.enabled = false;
            }
        }
        /// <summary>
        /// Only single-hit obstacles and destroyed ones shut themselves off; others keep colliding
        /// with later vehicles.
        /// </summary>
        private void OnHit(ObstacleCollisionType hitType)
        {
            if (this.singleHit || hitType == ObstacleCollisionType.Destroyed)
            {
                this.toBeDisabledOnLateUpdate = true;
            }
        }

        //여기서 장애물과 충돌했을때 
        private void OnVehicleHitEvent(Vehicle vehicle)
        {
            var collisionType = this.GetCollisionType(vehicle);
            if (collisionType == ObstacleCollisionType.None)
            {
                return;
            }

            this.OnHit(collisionType);
            this.DispatchHitEvent(collisionType, vehicle);
            this.HitReceivers(collisionType, vehicle.PositionController);

            // Destroyed has no case, so a ram plays no impact sound here.
            switch (collisionType)
            {
                case ObstacleCollisionType.FullHit:
                    vehicle.PlayImpactAudio();
                    break;
                case ObstacleCollisionType.GlanceHit:
                    vehicle.PlaySoftImpactAudio();
                    break;
                case ObstacleCollisionType.Breakthrough:
                    vehicle.PlaySoftImpactAudio();
                    break;
            }
        }

        /// <summary>
        /// Breakthrough also sends an AbilityTriggerEvent; subclasses can change the ability
        /// through GetTriggerAbility.
        /// </summary>
        protected virtual void DispatchHitEvent(ObstacleCollisionType hitType, Vehicle vehicle)
        {
            vehicle.Dispatcher.Dispatch<VehicleObstacleHitEvent>(this, 
                new VehicleObstacleHitEvent(hitType, this));
            if (hitType == ObstacleCollisionType.Breakthrough)
            {
                vehicle.Dispatcher.Dispatch<AbilityTriggerEvent>(this,
                    new AbilityTriggerEvent(GetTriggerAbility()));
            }
        }

        private void HitReceivers(ObstacleCollisionType hitType, TrackPositionController trackPositionController)
        {
            for (int i = 0; i < this.obstacleHitReceivers.Length; i++)
            {
                this.obstacleHitReceivers[i].Hit(hitType, trackPositionController);
            }
        }

        //차량이 충돌했는지에 대한 체크 
        public virtual ObstacleCollisionType GetCollisionType(TrackFollowController trackFollowController)
        {
            // The checks run in order and the first match wins. A disabled obstacle, an ignored
            // vehicle or one more than 0.5 above the track gets None.
            if (this.isHit || this.toBeDisabledOnLateUpdate)
            {
                return ObstacleCollisionType.None;
            }
            if (this.ignoreTargets.Contains(trackFollowController))
            {
                return ObstacleCollisionType.None;
            }
            if (trackFollowController.HeightController.GroundHeight > 0.5f)
            {
                return ObstacleCollisionType.None;
            }

            TrackLane currentLane = trackFollowController.PositionController.CurrentLane;

            //차선의 위치에 있는 점유 여부체크
            bool occupiedLane = this.TrackObject.IsOccupiedLane(currentLane);
            // Null for rockets, so the ability checks below are skipped for them.
            Vehicle vehicle = trackFollowController.GetComponent<Vehicle>();   

            //차량이고 && 램 어빌리지 적용중이고
            if (vehicle != null && vehicle.AbilityController.IsAbilityActive(VehicleAbilityType.Ram))
            {
                // 장애물 유형이 파괴할 수 있는 타입이거나 || 현재 차선과 일치하거나
                if (this.ObstacleType == ObstacleType.Breakable || occupiedLane)
                {
                    // Ram only destroys solid obstacles in the vehicle's own lane; a solid
                    // obstacle in another lane falls through to GlanceHit.
                    return ObstacleCollisionType.Destroyed;
                }
            }

            //차량이고, 무적 어빌리지가 적용중이고, 장애물이 박살 낼 수 있는 거라면
            if (vehicle != null && this.ObstacleType == ObstacleType.Breakable
                                && vehicle.AbilityController.IsAbilityActive(VehicleAbilityType.Invincible))
            {
                return ObstacleCollisionType.None;
            }
            // 부서질 수 있는 장애물이면 뚫고 지나간다
            if (this.ObstacleType == ObstacleType.Breakable)
            {
                return ObstacleCollisionType.Breakthrough;
            }
            // 충돌 타입 체크
            if (!occupiedLane)
            {
                // Example: a solid obstacle filling only the left lane touched by a center-lane
                // vehicle gives GlanceHit; in the left lane it gives FullHit.
                return ObstacleCollisionType.GlanceHit;
            }
            return ObstacleCollisionType.FullHit;
        }

        protected virtual VehicleAbilityType GetTriggerAbility()
        {
            return VehicleAbilityType.ObstacleEffect;
        }

        private void OnDestroy()
        {
            this.trackCollider.OnVehicleEnterCallback -= new System.Action<Vehicle>(this.OnVehicleHitEvent);
            this.trackCollider.OnVehicleStayCallback -= new System.Action<Vehicle>(this.OnVehicleStayEvent);
        }


        /// <summary>
        /// Resets the pooled obstacle so it can be hit again on its next use.
        /// </summary>
        public void OnDespawn()
        {
            this.isHit = false;
            this.obstacleCollider.enabled = true;
            this.ignoreTargets.Clear();
        }

        public void IgnoreTarget(TrackFollowController target)
        {
            if (!this.ignoreTargets.Contains(target))
            {
                this.ignoreTargets.Add(target);
            }
        }
    }
}
