using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//You can use this class to prioritize for action to be queued and invoked later on.
//Give the proper priority to an action to insert in the queue.
namespace Pelsara.LaneRacers.Lifecycle
{
    /// <summary>
    /// Lower priority values run first, so PRIORITY_HIGH (0) comes before NORMAL (100) and LOW
    /// (1000).
    /// </summary>
    public class QueuedActionService
    {
        public const int PRIORITY_HIGH = 0;
        public const int PRIORITY_NORMAL = 100;
        public const int PRIORITY_LOW = 1000;

        Queue<QueueableAction> queueableActions = new Queue<QueueableAction>();

        public void QueueAction(Action action)
        {
            QueueAction(action, PRIORITY_NORMAL);
        }

        /// <summary>
        /// Any int is accepted as a priority, not only the three constants.
        /// </summary>
        public void QueueAction(Action action, int priority)
        {
            queueableActions.Enqueue(new QueueableAction(action, priority));

            //because it become too difficult to work with a Queue only with utility methods
            //we will transfer it in a new Queue manually sorting it by using LINQ
            //The amount of enqueued actions will be low, so it should only have very few performance impact
            queueableActions = new Queue<QueueableAction>(queueableActions.OrderBy(x => x.Priority));
        }

        public bool HasActions()
        {
            return queueableActions.Count > 0;
        }

        /// <summary>
        /// Callers must check HasActions first; on an empty queue Dequeue throws
        /// InvalidOperationException.
        /// </summary>
        public void InvokeNext()
        {
            // The action is taken off the queue before it runs, so an action that throws is not
            // run again.
            QueueableAction queueableAction = queueableActions.Dequeue();

            queueableAction.Action();
        }

        public void Clear()
        {
            queueableActions.Clear();
        }
    }
}
