/*
 * Lane-change action for the AI in one direction. Evaluate scores a move of one or two lanes
 * toward laneDirection, using the lane probes in WorldContext, and stores which move won in
 * requiredInputCount. Start sends that many left or right inputs and records the target lane and
 * the start time. Update keeps the action RUNNING until the vehicle reaches the target lane or the
 * timeout passes. Start relies on the requiredInputCount left by the latest Evaluate.
 */
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Gameplay.Abilities;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.AI
{
    public class MoveAction : AIAction
    {
        /// <summary>
        /// Cast to int, this value is the step added to the current lane index for each lane moved.
        /// </summary>
        private TrackLane laneDirection;
        private TrackLane targetLane;
        private int requiredInputCount;

        private float startSwitchTime;

        public MoveAction(TrackLane laneDirection)
        {
            this.laneDirection = laneDirection;
        }

        public float Evaluate(WorldContext context)
        {
            TrackLane currentLane = context.Vehicle.PositionController.CurrentLane;

            if (context.Vehicle.AiAutoLaneChangeDisabled)
            {
                return 0;
            }

            // The vehicle's lane is compared with the direction value itself. A vehicle already in
            // that lane gets no score.
            if (currentLane == laneDirection)
            {
                // Don't try to move if we are in the direction we want to move...
                return 0;
            }

            // Don't change lanes when using ram ability
            if (context.Vehicle.AbilityController.IsAbilityActive(VehicleAbilityType.Ram))
            {
                return 0;
            }

            float oneLaneScore = CalculateLaneScore(context, currentLane, currentLane + (int)laneDirection);
            float twoLaneScore = CalculateLaneScore(context, currentLane, currentLane + (int)laneDirection * 2);

            // Ties go to the one-lane move, so when both options score 0 the method returns 0 and
            // requiredInputCount is 1.
            if (oneLaneScore >= twoLaneScore)
            {
                requiredInputCount = 1;
                return oneLaneScore;
            }

            if (twoLaneScore > oneLaneScore)
            {
                requiredInputCount = 2;
                return twoLaneScore;
            }

            // Don't switch lanes, too risky
            return 0f;
        }

        /// <summary>
        /// Scores moving from currentLane into nextLane. Rules are checked in order and the first
        /// match wins: a blocked lane scores 0, escaping an obstacle 1, reaching a bonus 0.5,
        /// escaping a vehicle into a free lane 0.4, and anything else 0.
        /// </summary>
        private float CalculateLaneScore(WorldContext context, TrackLane currentLane, TrackLane nextLane)
        {
            int laneIndex = (int)nextLane;

            // Lane indices outside -1..1 are off the track. For example, moving from lane 1 by a
            // step of 1 gives 2, and that option scores 0.
            if (laneIndex < -1 || laneIndex > 1)
            {
                // Invalid Lane
                return 0;
            }

            // Don't jump into cars... Too some stupid weight on if there is a car coming towards us
            if (context[nextLane].DidHitVehicle && context[nextLane].HitFraction <= 0.01f)
            {
                return 0;
            }

            // Need to switch lanes to avoid obstacle;
            if (context[currentLane].DidHitObstacle && !context[nextLane].DidHitObstacle)
            {
                return 1;
            }

            // Sweet Pickups
            if (!context[currentLane].DidHitBonus && context[nextLane].DidHitBonus)
            {
                return 0.5f;
            }

            // Need to switch lanes to avoid car;
            if (context[currentLane].DidHitVehicle && !context[nextLane].IsOccupied)
            {
                return 0.4f;
            }

            return 0f;
        }

        public ActionState Start(VehicleAiInputController controller)
        {
            // Left maps to the Left input, and every other direction maps to Right.
            VehicleInputType inputType = GetInputType();

            for (int i = 0; i < requiredInputCount; i++)
            {
                controller.DispatchInput(inputType);
            }

            // The target is the current lane plus step × count. For example, from lane -1 with a
            // step of 1 and two inputs, the target is 1.
            targetLane = (TrackLane)((int)controller.Vehicle.PositionController.CurrentLane + (int)laneDirection * requiredInputCount);
            // Read by Update for the timeout.
            startSwitchTime = Time.time;

            return ActionState.RUNNING;
        }

        private VehicleInputType GetInputType()
        {
            if (laneDirection == TrackLane.Left)
            {
                return VehicleInputType.Left;
            }

            return VehicleInputType.Right;
        }

        public ActionState Update(VehicleAiInputController controller)
        {
            if (targetLane == controller.Vehicle.PositionController.CurrentLane)
            {
                return ActionState.FINISHED;
            }

            // The timeout in seconds equals requiredInputCount, so a one-lane move gives up after
            // 1 s and a two-lane move after 2 s, whether or not the target lane was reached.
            if (Time.time - startSwitchTime > requiredInputCount)
            {
                return ActionState.FINISHED;
            }

            return ActionState.RUNNING;
        }
    }
}
