using System;
using System.Collections;

namespace Pelsara.Framework.Core.ServiceLocator
{
    /// <summary>
    /// A handle to the service registered for T without an id. It holds no state, so a default or
    /// unassigned field works as well as a new one, and it always reaches the current registration.
    /// </summary>
    public struct ServiceReference<T> where T : class
    {
        public T Reference
        {
            get { return ServiceLocator.Instance.GetInstance<T>(); }
        }

        /// <summary>
        /// True when a service is registered for T (not just its null service) and, for an
        /// IAsyncService, when it reports itself ready.
        /// </summary>
        public bool IsReady
        {
            get { return IsReadyInstance(ServiceLocator.Instance.GetRegisteredInstance(typeof(T), null)); }
        }

        /// <summary>
        /// Runs the action with the service once it is registered, at once when it already is. With
        /// Ready, an IAsyncService is then checked once a frame until it reports itself ready.
        /// </summary>
        public void WaitForInstance(Action<T> action, ServiceInstanceState state = ServiceInstanceState.Ready)
        {
            ServiceLocator.Instance.WaitForInstance(typeof(T), (type, instance) =>
            {
                if (state != ServiceInstanceState.Ready || IsReadyInstance(instance))
                {
                    action((T)instance);
                }
                else
                {
                    ApplicationServices.StartCoroutine(WaitUntilReady((IAsyncService)instance, action));
                }
            });
        }

        private static bool IsReadyInstance(object instance)
        {
            IAsyncService asyncService = instance as IAsyncService;
            return instance != null && (asyncService == null || asyncService.IsServiceReady);
        }

        private static IEnumerator WaitUntilReady(IAsyncService instance, Action<T> action)
        {
            while (!instance.IsServiceReady)
            {
                yield return null;
            }
            action((T)instance);
        }
    }
}
