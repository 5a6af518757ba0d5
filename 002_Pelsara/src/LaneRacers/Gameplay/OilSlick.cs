/*
 * An obstacle dropped by a vehicle. It sits at the owner's ground height, ignores its owner, and
 * on a breakthrough hit reports the hit and the victim to the owner's dispatcher.
 */
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Abilities;

namespace Pelsara.LaneRacers.Gameplay
{
    public class OilSlick : Obstacle
    {
        private Vehicle owner;

        public void Setup(DropOilSlickAbilityConfig config, Vehicle owner)
        {
            this.transform.position = owner.transform.position + UnityEngine.Vector3.up * owner.HeightController.GroundHeight;
            this.owner = owner;
        }

        public override ObstacleCollisionType GetCollisionType(TrackFollowController trackFollowController)
        {
            // A reference comparison, so the vehicle that dropped the slick never collides with
            // it.
            if (trackFollowController == this.owner)
            {
                return ObstacleCollisionType.None;
            }
            return base.GetCollisionType(trackFollowController);
        }

        protected override void DispatchHitEvent(ObstacleCollisionType hitType, Vehicle vehicle)
        {
            base.DispatchHitEvent(hitType, vehicle);
            // Only breakthrough hits credit the owner with a cheer and ability-hit events; other
            // hit types get just the base dispatch.
            if(hitType == ObstacleCollisionType.Breakthrough)
            {
                this.owner.Dispatcher.Dispatch<OilSlickHitEvent>(this, new OilSlickHitEvent(vehicle, this.owner));
                this.owner.Character.AnimationController.PlayCheer();
                
                this.owner.Dispatcher.Dispatch<AbilityHitEvent>(this, new AbilityHitEvent(vehicle, VehicleAbilityType.DropOilSlick));
            }
        }

        protected override VehicleAbilityType GetTriggerAbility()
        {
            // The triggered effect type differs from DropOilSlick, which is the type reported in
            // the owner's hit event.
            return VehicleAbilityType.OilslickEffect;
        }
    }
}
