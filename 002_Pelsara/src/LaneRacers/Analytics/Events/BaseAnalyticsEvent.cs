/*
 * Base for analytics events. It holds a name-to-value parameter map, an event id and the set of
 * providers that should receive the event. Submit hands the event to the AnalyticsService. The
 * static service references give subclasses the player data, event dispatcher and competition
 * services. Subclasses override IsReady to delay sending and EventType to route purchases.
 */
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.PlayerSaveData;
using Scripts.Analytics;
using UnityEngine;

namespace Pelsara.LaneRacers.Analytics.Events
{
    public abstract class BaseAnalyticsEvent
    {
        #region Fields

        /**************************************************/
        private static ServiceReference<AnalyticsService> analyitcsService;

        /**************************************************/
        protected static ServiceReference<BasePlayerDataService> playerDataService;

        /**************************************************/
        protected static ServiceReference<IEventTracker> globalDispatcher;

        /**************************************************/
        protected static ServiceReference<CompetitionService> competitionService;

        /**************************************************/
        private readonly Dictionary<string, object> parameters;

        #endregion

        #region Constructors

        /**************************************************/
        protected BaseAnalyticsEvent()
        {
            // Each event owns its own map, and values are stored through SetParamenterValue.
            parameters = new Dictionary<string, object>();
        }

        #endregion

        #region Properties

        /**************************************************/
        public virtual bool IsReady
        {
            // Ready by default, so AnalyticsService sends the event at once instead of queuing it.
            get { return true; }
        }

        /**************************************************/
        public Dictionary<string, object> Parameters
        {
            // Returns the live map, so changes made through it affect what is sent.
            get { return parameters; }
        }

        /**************************************************/
        public virtual AnalyticsEventType EventType
        {
            // Returning Purchase sends the event through the providers' purchase path.
            get { return AnalyticsEventType.Regular; }
        }

        /**************************************************/
        public abstract string EventID { get; }

        /**************************************************/
        public abstract AnalyticsProviderType TrackProviders { get; }

        #endregion

        #region Methods

        /**************************************************/
        public void SetParamenterValue(string targetParameter, object value)
        {
            if (value == null)
            {
                // Null is stored as an empty string. The key exists afterwards, so
                // GetParameterValue returns "" rather than null.
                parameters[targetParameter] = string.Empty;
                return;
            }

            // Values are stored as strings. For example, the int 3 becomes "3" and an enum value
            // becomes its name.
            parameters[targetParameter] = value.ToString();
        }

        /**************************************************/
        public void IncreaseParameterCount(string targetParamenter, int amount = 1)
        {
            // A missing key starts at amount. A numeric string grows by amount, so "4" plus 1
            // gives "5". Anything that does not parse as an int, such as "" or a number too large
            // for an int, is reset to amount.
            var value = GetParameterValue(targetParamenter);

            if (value == null)
            {
                SetParamenterValue(targetParamenter, amount);
            }
            else
            {
                int parsedValue;

                if (int.TryParse(value.ToString(), out parsedValue))
                {
                    SetParamenterValue(targetParamenter, parsedValue + amount);
                }
                else
                {
                    SetParamenterValue(targetParamenter, amount);
                }
            }
        }

        /**************************************************/
        public object GetParameterValue(string targetParameter)
        {
            // Returns null only for a missing key, never for a key that was set.
            if (parameters.ContainsKey(targetParameter))
            {
                return parameters[targetParameter];
            }

            return null;
        }

        /**************************************************/
        public override string ToString()
        {
            // Rich-text tags make the debug log show the id, each parameter and the providers in
            // bold.
            string str = "<b>Event ID:</b> " + EventID + " \n";

            foreach (KeyValuePair<string, object> pair in parameters)
            {
                str += "<b>" + pair.Key + ":</b> " + pair.Value + " \n";
            }

            str += "<b>Providers:</b> " + TrackProviders;
            return str;
        }

        /**************************************************/
        public void Submit()
        {
            // Submitting goes through AnalyticsService.AddEvent, so the readiness check and
            // provider filtering apply.
            analyitcsService.Reference.AddEvent(this);
        }

        #endregion
    }
}
