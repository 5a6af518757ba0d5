// Stand-in for the KHD Flurry Analytics plug-in (KHD): no network; the session, user settings and
// events are printed to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace KHD
{
    /// <summary>
    /// A component made on first use on its own object, kept across scenes.
    /// </summary>
    public class SingletonCrossSceneAutoCreate<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    DontDestroyOnLoad(instance.gameObject);
                }

                return instance;
            }
        }
    }

    /// <summary>
    /// Flurry's session and event calls, printed as "[Flurry] ..." lines.
    /// </summary>
    public class FlurryAnalytics : SingletonCrossSceneAutoCreate<FlurryAnalytics>
    {
        public enum Gender
        {
            Male,
            Female
        }

        public void StartSession(string iosApiKey, string androidApiKey, bool sendErrorsToFlurry)
        {
            Print("Session started");
        }

        public void SetAppVersion(string version)
        {
            Print("App version " + version);
        }

        public void SetUserId(string userId)
        {
            Print("User " + userId);
        }

        public void SetAge(int age)
        {
            Print("Age " + age);
        }

        public void SetGender(Gender gender)
        {
            Print("Gender " + gender);
        }

        public void LogEvent(string eventName, bool isTimed = false)
        {
            Print((isTimed ? "Timed event " : "Event ") + eventName);
        }

        public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed = false)
        {
            Print((isTimed ? "Timed event " : "Event ") + eventName + Describe(parameters));
        }

        public void EndTimedEvent(string eventName, Dictionary<string, string> parameters = null)
        {
            Print("Timed event ended " + eventName + Describe(parameters));
        }

        private static string Describe(Dictionary<string, string> parameters)
        {
            return parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
        }

        private static void Print(string line)
        {
            Debug.Log("[Flurry] " + line);
        }
    }
}
