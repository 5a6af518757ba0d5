using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Pelsara.Framework.Core.ServiceLocator
{
    /// <summary>
    /// One entry of the locator: where the service comes from (a factory, a class to construct, a
    /// prefab to instantiate or a given instance) and whether every lookup shares one instance.
    /// A registration is a singleton unless SetAsSingleton(false) is called.
    /// </summary>
    public class Registration
    {
        private readonly Type serviceType;
        private readonly IServiceFactory factory;
        private readonly Type implementationType;
        private readonly GameObject prefab;
        private object instance;
        private bool isSingleton = true;

        internal Registration(Type serviceType, IServiceFactory factory, Type implementationType, GameObject prefab, object instance)
        {
            this.serviceType = serviceType;
            this.factory = factory;
            this.implementationType = implementationType;
            this.prefab = prefab;
            this.instance = instance;
        }

        /// <summary>
        /// With false, each lookup gets a new instance; with true (the default), the first one
        /// made is kept and shared.
        /// </summary>
        public Registration SetAsSingleton(bool singleton)
        {
            isSingleton = singleton;
            return this;
        }

        /// <summary>
        /// A registered instance is returned as it is; otherwise a singleton is made once and made
        /// again only after it was destroyed.
        /// </summary>
        internal object GetInstance(IServiceLocator source)
        {
            bool hasInstance = instance is Object unityObject ? unityObject != null : instance != null;
            bool canCreate = factory != null || implementationType != null || prefab != null;

            if (!canCreate || (isSingleton && hasInstance))
            {
                return instance;
            }

            object created;
            if (factory != null)
            {
                created = factory.GetInstance(source);
            }
            else if (implementationType != null)
            {
                created = Activator.CreateInstance(implementationType);
            }
            else
            {
                created = Object.Instantiate(prefab).GetComponent(serviceType);
            }

            if (isSingleton)
            {
                instance = created;
            }
            return created;
        }

        /// <summary>
        /// Hands a factory-made singleton back to its factory when the registration is removed.
        /// </summary>
        internal void Dispose()
        {
            if (factory != null && instance != null)
            {
                factory.DisposeOfInstance(instance);
            }
            instance = null;
        }
    }
}
