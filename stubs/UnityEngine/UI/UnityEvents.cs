// Stand-in for the Unity engine (UnityEngine.Events: UnityAction, UnityEventBase, UnityEvent,
// UnityEvent<T0>): listeners added at run time, called in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// A listener with no arguments.
    /// </summary>
    public delegate void UnityAction();

    /// <summary>
    /// A listener with one argument.
    /// </summary>
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Keeps the run-time listeners of an event. They are not serialized, so a copied event
    /// starts with none.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        private List<Delegate> calls;

        public void RemoveAllListeners()
        {
            calls?.Clear();
        }

        internal void AddCall(Delegate call)
        {
            (calls ?? (calls = new List<Delegate>())).Add(call);
        }

        internal void RemoveCall(Delegate call)
        {
            calls?.RemoveAll(each => each.Equals(call));
        }

        /// <summary>
        /// A copy, so listeners added or removed while the event runs take effect next time.
        /// </summary>
        internal Delegate[] GetCalls()
        {
            return calls == null ? Array.Empty<Delegate>() : calls.ToArray();
        }
    }

    /// <summary>
    /// An event with no arguments.
    /// </summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction)call)();
            }
        }
    }

    /// <summary>
    /// An event with one argument.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
