using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Framework.Core.ServiceLocator
{
    /// <summary>
    /// The game's one service locator. Services are registered by type, optionally under an id,
    /// and looked up by the same type and id. A type can also have a null service, returned while
    /// no real service of that type is registered.
    /// </summary>
    public class ServiceLocator : IServiceLocator
    {
        public static ServiceLocator Instance { get; } = new ServiceLocator();

        private readonly Dictionary<(Type, object), Registration> registrations = new Dictionary<(Type, object), Registration>();
        private readonly Dictionary<Type, Registration> nullServices = new Dictionary<Type, Registration>();
        private readonly Dictionary<Type, Action<Type, object>> waiting = new Dictionary<Type, Action<Type, object>>();

        #region Lookup

        public T GetInstance<T>(bool allowNullService = true) where T : class
        {
            return (T)GetInstance(typeof(T), null, allowNullService);
        }

        public T GetInstance<T>(object id, bool allowNullService = true) where T : class
        {
            return (T)GetInstance(typeof(T), id, allowNullService);
        }

        /// <summary>
        /// Falls back to the type's null service; with allowNullService false, finding neither
        /// throws instead of returning null.
        /// </summary>
        public object GetInstance(Type type, object id, bool allowNullService = true)
        {
            object instance = GetRegisteredInstance(type, id);
            Registration nullService;
            if (instance == null && nullServices.TryGetValue(type, out nullService))
            {
                instance = nullService.GetInstance(this);
            }

            if (instance == null && !allowNullService)
            {
                throw new InvalidOperationException("No service registered for " + type.Name + (id == null ? "" : " with id " + id));
            }
            return instance;
        }

        /// <summary>
        /// Calls back once a service of the type is registered without an id, at once when one
        /// already is.
        /// </summary>
        public void WaitForInstance(Type type, Action<Type, object> callback)
        {
            object instance = GetRegisteredInstance(type, null);
            if (instance != null)
            {
                callback(type, instance);
                return;
            }

            Action<Type, object> callbacks;
            waiting.TryGetValue(type, out callbacks);
            waiting[type] = callbacks + callback;
        }

        /// <summary>
        /// The instance of a real registration only, never the null service.
        /// </summary>
        internal object GetRegisteredInstance(Type type, object id)
        {
            Registration registration;
            return registrations.TryGetValue((type, id), out registration) ? registration.GetInstance(this) : null;
        }

        #endregion
        #region Registration

        public Registration RegisterNullService<T, C>() where C : T
        {
            Registration registration = new Registration(typeof(T), null, typeof(C), null, null);
            nullServices[typeof(T)] = registration;
            return registration;
        }

        public Registration Register<T, C>() where C : T
        {
            return Add(typeof(T), null, new Registration(typeof(T), null, typeof(C), null, null));
        }

        public Registration Register<T>(IServiceFactory factory)
        {
            return Add(typeof(T), null, new Registration(typeof(T), factory, null, null, null));
        }

        public Registration Register<T, C>(object id) where C : T
        {
            return Add(typeof(T), id, new Registration(typeof(T), null, typeof(C), null, null));
        }

        public Registration Register<T>(object id, IServiceFactory factory)
        {
            return Add(typeof(T), id, new Registration(typeof(T), factory, null, null, null));
        }

        /// <summary>
        /// Each instance is made with Object.Instantiate of the prefab, and the T component on its
        /// root is the service.
        /// </summary>
        public Registration RegisterPrefab<T>(GameObject prefab) where T : Component
        {
            return Add(typeof(T), null, new Registration(typeof(T), null, null, prefab, null));
        }

        public Registration RegisterPrefab<T>(GameObject prefab, object id) where T : Component
        {
            return Add(typeof(T), id, new Registration(typeof(T), null, null, prefab, null));
        }

        public void RegisterInstance<T>(T instance)
        {
            RegisterInstance(typeof(T), instance);
        }

        public void RegisterInstance<T>(T instance, object id)
        {
            Add(typeof(T), id, new Registration(typeof(T), null, null, null, instance));
        }

        /// <summary>
        /// For callers that know the service type only at run time.
        /// </summary>
        public void RegisterInstance(Type type, object instance)
        {
            Add(type, null, new Registration(type, null, null, null, instance));
        }

        /// <summary>
        /// Replaces an earlier registration of the same type and id, then hands the service to
        /// whoever waits for the type.
        /// </summary>
        private Registration Add(Type type, object id, Registration registration)
        {
            Remove(type, id);
            registrations[(type, id)] = registration;

            Action<Type, object> callbacks;
            if (id == null && waiting.TryGetValue(type, out callbacks))
            {
                object instance = registration.GetInstance(this);
                if (instance != null)
                {
                    waiting.Remove(type);
                    callbacks(type, instance);
                }
            }
            return registration;
        }

        #endregion
        #region Removal

        public void Remove<T>()
        {
            Remove(typeof(T), null);
        }

        public void Remove<T>(object id)
        {
            Remove(typeof(T), id);
        }

        public void Remove(Type type)
        {
            Remove(type, null);
        }

        /// <summary>
        /// Removes every registration and null service; callbacks still waiting keep waiting.
        /// </summary>
        public void RemoveAll()
        {
            foreach (Registration registration in registrations.Values)
            {
                registration.Dispose();
            }
            registrations.Clear();
            nullServices.Clear();
        }

        private void Remove(Type type, object id)
        {
            Registration registration;
            if (registrations.TryGetValue((type, id), out registration))
            {
                registrations.Remove((type, id));
                registration.Dispose();
            }
        }

        #endregion
    }
}
