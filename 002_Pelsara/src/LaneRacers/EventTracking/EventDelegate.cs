/*
 * Wraps a typed Action<T> and the object that owns it behind the untyped IEventDelegate, exposing
 * the owner as Target so that listeners can be matched to the object that registered them.
 */
using System;

namespace Pelsara.LaneRacers.EventTracking
{
    public class EventDelegate<T> : IEventDelegate
    {
        private object target;
        private Action<T> action;

        public EventDelegate(object target, Action<T> action)
        {
            this.target = target;
            this.action = action;
        }

        public object Target
        {
            get { return target; }
        }

        /// <summary>
        /// The cast throws InvalidCastException for data of another type; null unboxing to a
        /// value-type T throws.
        /// </summary>
        public void Invoke(object data)
        {
            // ReSharper disable once PossibleNullReferenceException
            action((T)data);
        }
    }
}
