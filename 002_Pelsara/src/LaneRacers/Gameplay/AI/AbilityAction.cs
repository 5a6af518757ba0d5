/*
 * Scores and fires a single vehicle ability for the AI. Evaluate returns 0 unless the ability is
 * ready. EvaluateAbilityAction then returns 0 while pickups are blocked or while an obstacle,
 * oilslick or ram effect is active. Only after those checks do subclasses set the final score
 * through EvaluateAbilityUse. Start sends one input and reports FINISHED, so the resolver never
 * keeps this action running.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Gameplay.Abilities;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.AI
{
    public class AbilityAction : AIAction
    {
        // Required in sub classes
        [Inject]
        protected RaceController raceController;

        private VehicleAbilityType abilityType;
        private VehicleInputType inputType;
        /// <summary>
        /// When true, the action scores 0 whenever the controller's UsePickups flag is off.
        /// </summary>
        private bool canBeBlocked;

        public AbilityAction(VehicleAbilityType abilityType, VehicleInputType inputType, bool canBeBlocked)
        {
            this.abilityType = abilityType;
            this.inputType = inputType;
            this.canBeBlocked = canBeBlocked;

            // Fills the injected raceController. PositionAbilityAction reads it to find the
            // player's race position.
            ServiceInjector.InjectInto(this);
        }

        public float Evaluate(WorldContext context)
        {
            var ac = context.Vehicle.AbilityController;
            if (!ac.IsAbilityReady(abilityType))
            {
                return 0;
            }

            return EvaluateAbilityAction(context);
        }

        protected float EvaluateAbilityAction(WorldContext context)
        {
            // The checks run in order and the first match scores 0, so EvaluateAbilityUse is only
            // reached when none of the blocking conditions hold.
            if (canBeBlocked && !context.Controller.UsePickups)
            {
                return 0f;
            }

            if (context.Vehicle.AbilityController.IsAbilityActive(VehicleAbilityType.ObstacleEffect))
            {
                return 0f;
            }

            if (context.Vehicle.AbilityController.IsAbilityActive(VehicleAbilityType.OilslickEffect))
            {
                return 0f;
            }

            if (context.Vehicle.AbilityController.IsAbilityActive(VehicleAbilityType.Ram))
            {
                return 0f;
            }

            return EvaluateAbilityUse(context);
        }

        protected virtual float EvaluateAbilityUse(WorldContext context)
        {
            // The default score of 1 makes a ready, unblocked ability always worth picking.
            // Subclasses override this to return 0 when their own condition fails.
            return 1f;
        }

        public virtual ActionState Start(VehicleAiInputController controller)
        {
            controller.DispatchInput(inputType);
            return ActionState.FINISHED;
        }

        public ActionState Update(VehicleAiInputController controller)
        {
            return ActionState.FINISHED;
        }
    }
}
