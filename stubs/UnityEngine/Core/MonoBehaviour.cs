// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): base of the game's scripts. Messages
// (Awake, Start, Update, ...) are found by name by the Lifecycle; coroutines and InvokeRepeating run on it.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Base class of scripts: runs coroutines and repeated invokes.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine up to its first yield now, then on from frame to frame. An inactive object
        /// cannot start one (logged, returns null).
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (m_Destroyed || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }

            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(this, routine, null);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, null, routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }

        /// <summary>Calls the named method after time seconds, then every repeatRate seconds.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Coroutines.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            Coroutines.CancelInvoke(this, methodName);
        }
    }
}
