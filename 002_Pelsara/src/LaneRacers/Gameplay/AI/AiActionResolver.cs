/*
 * Runs one AI action at a time for a vehicle. Each Run call either advances the running action or,
 * when none is running, picks a new one from the fixed action array and starts it. Any action that
 * returns something other than RUNNING from Start or Update is dropped, so the next Run picks
 * again. Reset discards the running action without notifying it.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.AI
{
    public class AiActionResolver
    {
        private AIAction[] actions;
        private bool isWeightBasedRandom;
        /// <summary>
        /// Holds the action between Run calls only while it keeps reporting RUNNING.
        /// </summary>
        private AIAction runningAction;

        public AiActionResolver(AIAction[] actions, bool isWeightBasedRandom)
        {
            this.actions = actions;
            this.isWeightBasedRandom = isWeightBasedRandom;
        }

        public void Reset()
        {
            runningAction = null;
        }

        public void Run(VehicleAiInputController controller, WorldContext context)
        {
            if (runningAction != null)
            {
                UpdateRunningAction(controller);
            }
            else
            {
                // A true isWeightBasedRandom takes the highest-scoring action. A false one takes a
                // score-weighted random pick.
                if (isWeightBasedRandom)
                {
                    runningAction = SelectNextBestAction(context);
                }
                else
                {
                    runningAction = SelectNextActionRandom(context);
                }
                if (runningAction == null)
                {
                    return;
                }

                // An action that finishes in Start is never updated; for example, AbilityAction
                // sends its input here and is cleared at once.
                ActionState state = runningAction.Start(controller);
                if (state != ActionState.RUNNING)
                {
                    runningAction = null;
                }
            }
        }

        private void UpdateRunningAction(VehicleAiInputController controller)
        {
            ActionState state = runningAction.Update(controller);
            if (state != ActionState.RUNNING)
            {
                runningAction = null;
            }
        }

        private AIAction SelectNextBestAction(WorldContext context)
        {
            // Starting at 0 means a negative score can never be chosen. The method returns null
            // only when every score is below 0 or the array is empty.
            float maxValue = 0;
            AIAction selectedAction = null;

            for (int i = 0; i < actions.Length; i++)
            {
                float eval = actions[i].Evaluate(context);

                // Ties replace the current pick with a 50% chance, and 0-score actions can tie
                // with the initial 0. For example, scores [0.5, 1, 1] pick the second action, and
                // the third then replaces it half of the time.
                if (eval > maxValue || (eval == maxValue && Random.value >= 0.5f))
                {
                    maxValue = eval;
                    selectedAction = actions[i];
                }
            }

            return selectedAction;
        }

        private AIAction SelectNextActionRandom(WorldContext context)
        {
            // Get an array of all evaluations
            float[] evaluations = new float[actions.Length];
            float sum = 0;
            int i;
            for (i = 0; i < actions.Length; i++)
            {
                evaluations[i] = actions[i].Evaluate(context);
                sum += evaluations[i];
            }

            // Roulette selection. With scores [1, 0, 3] the sum is 4 and the shares are 0.25, 0
            // and 0.75. A random value of 0.6 skips the first share (0.35 remains), skips the zero
            // share, and lands in the third.
            float random = Random.value;
            for (i = 0; i < evaluations.Length; i++)
            {
                float propability = evaluations[i] / sum;
                if (random < propability)
                {
                    return actions[i];
                }
                random -= propability;
            }
            // Reached when float rounding leaves a remainder after the last share. It is also
            // reached when every score is 0, because 0/0 gives NaN and every comparison with NaN
            // is false.
            return actions[actions.Length - 1];
        }
    }
}
