/*
 * A base for actions stored as ScriptableObject assets; subclasses define what Invoke does.
 */
using UnityEngine;

namespace Scripts.Utility
{
    public abstract class CustomAction : ScriptableObject
    {
        public abstract void Invoke();
    }
}
