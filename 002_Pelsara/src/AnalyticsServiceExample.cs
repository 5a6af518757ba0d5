/*
 * Sends game events to two analytics back ends: the Seltalio event logger and Flurry. Start sets
 * up the Seltalio logger, so it must run before logSeltalioLoggerEvent is called. The Flurry
 * methods log plain events, or start and end timed ones that share an event name.
 */
using System.Collections.Generic;
using Scripts.Analytics;
using UnityEngine;

public class AnalyticsServiceExample : MonoBehaviour
{
    #region Methods

    /**************************************************/
    private void Start()
    {
        // Logger must be set up before any Seltalio event is logged.
        SeltalioLoggerHelper.SetupSeltalioLogger();
    }

    /**************************************************/
    public void logSeltalioLoggerEvent(string name, object stats = null, bool sendAsync = true)
    {
        // Passes the name, the optional stats object and the async flag to the Seltalio logger as
        // they are.
        Seltalio.Common.Backend.EventLogger.instance.LogEvent(name, stats, sendAsync);
    }

    /**************************************************/
    public void logFlurryEvent(string eventName, Dictionary<string, string> parameters = null)
    {
        // A null map selects the overload without parameters. The false argument marks the event
        // as not timed.
        if (parameters == null)
        {
            KHD.FlurryAnalytics.Instance.LogEvent(eventName, false);
        }
        else
        {
            KHD.FlurryAnalytics.Instance.LogEventWithParameters(eventName, parameters, false);
        }
    }

    /**************************************************/
    public void startFlurryTimedEvent(string eventName, Dictionary<string,string> parameters = null)
    {
        // The same routing as logFlurryEvent, but with true, so Flurry starts timing the event.
        // endFlurryTimedEvent with the same name stops it.
        if (parameters == null)
        {
            KHD.FlurryAnalytics.Instance.LogEvent(eventName, true);
        }
        else
        {
            KHD.FlurryAnalytics.Instance.LogEventWithParameters(eventName, parameters, true);
        }
    }

    /**************************************************/
    public void endFlurryTimedEvent(string eventName, Dictionary<string, string> parameters = null)
    {
        // Ends the timed event started under this name. Parameters may be null and are passed
        // through.
        KHD.FlurryAnalytics.Instance.EndTimedEvent(eventName, parameters);
    }

    #endregion
}
