using System;
using System.Collections.Generic;

namespace Pelsara.LaneRacers.EventTracking
{
    /// <summary>
    /// Calls the handlers listening for the exact type an event is dispatched as. An event
    /// dispatched by a handler is queued and sent after the current one, so every handler sees
    /// events in the order they were dispatched.
    /// </summary>
    public class QueuedEventTracker : IEventTracker
    {
        private readonly Dictionary<Type, List<IEventDelegate>> listeners = new Dictionary<Type, List<IEventDelegate>>();
        private readonly Queue<DispatchCommand> queue = new Queue<DispatchCommand>();
        private bool dispatching;

        public string Name { get; set; }

        public void Dispatch<T>(object sender, T data)
        {
            queue.Enqueue(new DispatchCommand { sender = sender, data = data, dataType = typeof(T) });
            if (dispatching)
            {
                return;
            }

            dispatching = true;
            try
            {
                while (queue.Count > 0)
                {
                    DispatchCommand command = queue.Dequeue();
                    List<IEventDelegate> delegates;
                    if (!listeners.TryGetValue(command.dataType, out delegates))
                    {
                        continue;
                    }

                    // A copy, so handlers may listen or release while the event is sent; one
                    // released meanwhile is skipped.
                    foreach (IEventDelegate eventDelegate in delegates.ToArray())
                    {
                        if (delegates.Contains(eventDelegate))
                        {
                            eventDelegate.Invoke(command.data);
                        }
                    }
                }
            }
            finally
            {
                dispatching = false;
            }
        }

        /// <summary>
        /// The handler's target object is the listener that Release and ReleaseAll name.
        /// </summary>
        public void Listen<T>(Action<T> handler)
        {
            List<IEventDelegate> delegates;
            if (!listeners.TryGetValue(typeof(T), out delegates))
            {
                delegates = new List<IEventDelegate>();
                listeners[typeof(T)] = delegates;
            }
            delegates.Add(new EventDelegate<T>(handler.Target, handler));
        }

        public void Release<T>(object listener)
        {
            List<IEventDelegate> delegates;
            if (listeners.TryGetValue(typeof(T), out delegates))
            {
                delegates.RemoveAll(eventDelegate => eventDelegate.Target == listener);
            }
        }

        public void ReleaseAll(object listener)
        {
            foreach (List<IEventDelegate> delegates in listeners.Values)
            {
                delegates.RemoveAll(eventDelegate => eventDelegate.Target == listener);
            }
        }
    }
}
