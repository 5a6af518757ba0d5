/*
 * A do-nothing action with a fixed score. It always evaluates to baseValue and finishes on Start
 * without sending input, which lets a baseline score compete with the other actions.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.AI
{
    public class IdleAction : AIAction
    {
        private float baseValue;

        public IdleAction(float baseValue)
        {
            this.baseValue = baseValue;
        }

        public float Evaluate(WorldContext context)
        {
            return baseValue;
        }

        public ActionState Start(VehicleAiInputController controller)
        {
            return ActionState.FINISHED;
        }

        public ActionState Update(VehicleAiInputController controller)
        {
            return ActionState.FINISHED;
        }
    }
}
