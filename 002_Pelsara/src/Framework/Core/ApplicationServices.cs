using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Pelsara.Framework.Core
{
    /// <summary>
    /// Application events for objects that are not MonoBehaviours. On first use it creates a
    /// hidden object that lasts across scenes and receives the engine's pause and quit messages.
    /// </summary>
    public static class ApplicationServices
    {
        private static Action onApplicationQuit;
        private static Action<bool> onApplicationPause;
        private static ApplicationListener listener;

        /// <summary>
        /// Raised when the application quits.
        /// </summary>
        public static event Action OnApplicationQuitEvent
        {
            add { GetListener(); onApplicationQuit += value; }
            remove { onApplicationQuit -= value; }
        }

        /// <summary>
        /// Raised with true when the application goes to the background and false when it comes
        /// back.
        /// </summary>
        public static event Action<bool> OnApplicationPauseEvent
        {
            add { GetListener(); onApplicationPause += value; }
            remove { onApplicationPause -= value; }
        }

        /// <summary>
        /// Runs a coroutine for framework code that has no MonoBehaviour of its own.
        /// </summary>
        internal static void StartCoroutine(IEnumerator routine)
        {
            GetListener().StartCoroutine(routine);
        }

        private static ApplicationListener GetListener()
        {
            if (listener == null)
            {
                GameObject gameObject = new GameObject("ApplicationServices");
                gameObject.hideFlags = HideFlags.HideInHierarchy;
                Object.DontDestroyOnLoad(gameObject);
                listener = gameObject.AddComponent<ApplicationListener>();
            }
            return listener;
        }

        private class ApplicationListener : MonoBehaviour
        {
            private void OnApplicationPause(bool isPaused)
            {
                onApplicationPause?.Invoke(isPaused);
            }

            private void OnApplicationQuit()
            {
                onApplicationQuit?.Invoke();
            }
        }
    }
}
