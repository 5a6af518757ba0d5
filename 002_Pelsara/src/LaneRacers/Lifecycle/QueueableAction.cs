/*
 * Pairs an action with an integer priority; QueuedActionService orders entries ascending by it, so
 * lower values run first.
 */
using System;

namespace Pelsara.LaneRacers.Lifecycle
{
    class QueueableAction
    {
        public QueueableAction(Action action, int priority)
        {
            Action = action;
            Priority = priority;
        }

        public Action Action { get; private set; }

        public int Priority { get; private set; }
    }
}
