using System.Collections;
using UnityEngine;

namespace Seltalio.Common.Utility
{
    /// <summary>
    /// Runs coroutines for code that is not a MonoBehaviour, on a hidden object that survives scene
    /// loads. The same object passes the application messages on to ApplicationState.
    /// </summary>
    public static class CoroutineUtil
    {
        private static Host _host;

        public static Coroutine StartCoroutine(IEnumerator routine)
        {
            EnsureHost();
            return _host.StartCoroutine(routine);
        }

        /// <summary>
        /// Creates the hidden object, again if it has been destroyed.
        /// </summary>
        internal static void EnsureHost()
        {
            if (_host == null)
            {
                GameObject gameObject = new GameObject("Seltalio.Common");
                UnityEngine.Object.DontDestroyOnLoad(gameObject);
                _host = gameObject.AddComponent<Host>();
            }
        }

        private class Host : MonoBehaviour
        {
            private void OnApplicationPause(bool pause)
            {
                ApplicationState.OnPause(pause);
            }

            private void OnApplicationFocus(bool focus)
            {
                ApplicationState.OnFocus(focus);
            }

            private void OnApplicationQuit()
            {
                ApplicationState.OnQuit();
            }
        }
    }
}
