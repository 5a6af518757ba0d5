// Stand-in for the Unity engine (UnityEngine.ScriptableObject): a data asset. Awake and OnEnable run when it
// is created or loaded (after its fields are filled), OnDisable and OnDestroy when it is destroyed.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Base class of data assets.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            Cloner.FillDefaults(instance);
            Lifecycle.Loaded(instance);
            return instance;
        }
    }
}
