/*
 * Base for one analytics back end. AnalyticsService calls Initialize once and then hands events to
 * AddEvent. AddEvent turns the event's parameters into strings and picks one of three abstract
 * sinks: purchase, with parameters, or bare. SetAge and SetGender do nothing unless a provider
 * overrides them.
 */
using System.Collections.Generic;
using System.Linq;
using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.Analytics.Events;
using Pelsara.LaneRacers.Shop;
using UnityEngine;

namespace Pelsara.LaneRacers.Analytics
{
    public abstract class BaseAnalyticsProvider : MonoBehaviour
    {
        #region Methods

        /**************************************************/
        public abstract void Initialize();

        /**************************************************/
        public abstract AnalyticsProviderType Provider { get; }

        /**************************************************/
        public void AddEvent(BaseAnalyticsEvent targetEvent)
        {
            string eventID = targetEvent.EventID;

            // Every parameter value is converted with ToString, because the sinks take
            // string-to-string maps.
            Dictionary<string, string> parameters = targetEvent.Parameters.ToDictionary(pair => pair.Key,
                k => k.Value.ToString());

            // Purchase events take the purchase path with their converted parameters. An event
            // reporting Purchase must be an IAPAnalyticsEvent, or the cast throws.
            if (targetEvent.EventType == AnalyticsEventType.Purchase)
            {
                AddPurchaseEvent((IAPAnalyticsEvent)targetEvent, parameters);
            }
            else if (parameters.Count > 0)
            {
                // An event with no parameters uses the bare overload instead of passing an empty
                // map.
                AddEvent(eventID, parameters);
            }
            else
            {
                AddEvent(eventID);
            }
        }

        /**************************************************/
        protected abstract void AddEvent(string targetEvent, Dictionary<string, string> targetParameters);

        /**************************************************/
        protected abstract void AddEvent(string targetEvent);

        /**************************************************/
        protected abstract void AddPurchaseEvent(IAPAnalyticsEvent targetEvent,
            Dictionary<string, string> additionalParameters);

        /**************************************************/
        public virtual void SetAge(int targetAge)
        {
            
        }

        /**************************************************/
        public virtual void SetGender(AnalyticsGender targetGender)
        {
            
        }

        #endregion
    }
}
