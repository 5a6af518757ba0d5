using UnityEngine;

namespace Pelsara.Framework.Core.ServiceLocator
{
    /// <summary>
    /// A scene object that registers the scene's services in its Awake and removes them in its
    /// OnDestroy. It runs before the scene's other scripts, so their Awake can resolve what it
    /// registers.
    /// </summary>
    [DefaultExecutionOrder(-10000)]
    public abstract class MonoServiceReporter : MonoBehaviour
    {
        protected virtual void Awake()
        {
            RegisterServices(ServiceLocator.Instance);
        }

        protected virtual void OnDestroy()
        {
            RemoveServices(ServiceLocator.Instance);
        }

        protected abstract void RegisterServices(ServiceLocator locator);

        protected abstract void RemoveServices(ServiceLocator locator);

        /// <summary>
        /// Registers the first T component (class, abstract class or interface) found on this object
        /// or its children, inactive ones included.
        /// </summary>
        protected void RegisterChildInstance<T>(ServiceLocator locator)
        {
            T instance = GetComponentInChildren<T>(true);
            if (instance == null)
            {
                Debug.LogError("No " + typeof(T).Name + " found under " + name, this);
                return;
            }
            locator.RegisterInstance(instance);
        }
    }
}
