/*
 * Limits an ability so the AI uses it only when it is at least relativeDistance away from the
 * player's vehicle along the track.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Gameplay.Abilities;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.AI
{
    public class DistanceAbilityAction : AbilityAction
    {
        private float relativeDistance;

        public DistanceAbilityAction(VehicleAbilityType abilityType, VehicleInputType inputType, float relativeDistance,
            bool canBeBlocked) : base(abilityType, inputType, canBeBlocked)
        {
            this.relativeDistance = relativeDistance;

            ServiceInjector.InjectInto(this);
        }

        protected override float EvaluateAbilityUse(WorldContext context)
        {
            float playerDistance = context.PlayerVehicle.PositionController.CurrentDistance;
            float aiDistance = context.Vehicle.PositionController.CurrentDistance;

            // The gap is absolute, so being ahead or behind counts the same. With the player at
            // 120, the AI at 100 and relativeDistance 30, the gap is 20 and the score is 0.
            float distance = Mathf.Abs(playerDistance - aiDistance);

            return distance < relativeDistance ? 0f : 1f;
        }
    }
}
