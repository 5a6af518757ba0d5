/*
 * Collects every BaseAnalyticsProvider under this object, initializes them, then lets a subclass
 * subscribe to game events. AddEvent keeps events that are not ready in asyncEvents. Once an event
 * is ready, AddEvent sends it to each provider whose type flag is set in the event's
 * TrackProviders. ContainsEventOfType and AddEventIfDontExist let callers avoid queuing a second
 * pending event of the same concrete type. SetAge and SetGender go to every provider.
 */
using System;
using System.Collections.Generic;
using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.Analytics.Events;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Pelsara.LaneRacers.Analytics.Events
{
    public abstract class AnalyticsService : MonoBehaviour
    {
        #region Fields

        /**************************************************/
        [SerializeField]
        private bool debugEvents;

        /**************************************************/
        private readonly List<BaseAnalyticsEvent> asyncEvents = new List<BaseAnalyticsEvent>();

        /**************************************************/
        private BaseAnalyticsProvider[] analyticsProviders;

        #endregion

        #region Methods

        /**************************************************/
        private void Awake()
        {
            // Providers are found and initialized before subscribing, so an event raised by a
            // subscription always finds them ready.
            Initialize();
            SubscribeToEvents();
        }

        /**************************************************/
        protected virtual void Initialize()
        {
            // Passing true includes providers on inactive child objects.
            analyticsProviders = GetComponentsInChildren<BaseAnalyticsProvider>(true);
            DispatchInitialize();
        }

        /**************************************************/
        private void DispatchInitialize()
        {
            for (int i = 0; i < analyticsProviders.Length; i++)
            {
                analyticsProviders[i].Initialize();
            }
        }

        /**************************************************/
        protected abstract void SubscribeToEvents();

        /**************************************************/
        public bool ContainsEventOfType<T>() where T : BaseAnalyticsEvent
        {
            return ContainsEventOfType(typeof(T));
        }

        /**************************************************/
        public bool ContainsEventOfType(System.Type targetType)
        {
            for (int i = 0; i < asyncEvents.Count; i++)
            {
                BaseAnalyticsEvent eve = asyncEvents[i];

                // The match is on the exact runtime type, so a subclass does not count. Only
                // pending events are searched, because ready events are never stored.
                if (eve.GetType() == targetType)
                {
                    return true;
                }
            }

            return false;
        }

        /**************************************************/
        public void AddEventIfDontExist(BaseAnalyticsEvent targetEvent)
        {
            // If a pending event of the same type is already waiting, the new one is dropped
            // without being queued or sent.
            if (ContainsEventOfType(targetEvent.GetType()))
            {
                return;
            }

            AddEvent(targetEvent);
        }

        /**************************************************/
        public void AddEvent(BaseAnalyticsEvent targetEvent)
        {
            // A not-ready event is only stored here. Nothing polls it; it is sent when AddEvent is
            // called with it again once ready, as CharacterCustomizationAnalyticsEvent does
            // through Submit.
            if (!targetEvent.IsReady)
            {
                if (debugEvents && Debug.isDebugBuild)
                {
                    Debug.Log("AnalyticsService :: <color=yellow>Waiting event <b>" + targetEvent.EventID +
                              "</b> be ready before submit</color>");
                }

                asyncEvents.Add(targetEvent);
                return;
            }

            // A ready event that was queued earlier leaves the pending list before it is sent.
            if (asyncEvents.Contains(targetEvent))
            {
                asyncEvents.Remove(targetEvent);
            }

            if (debugEvents && Debug.isDebugBuild)
            {
                Debug.Log("AnalyticsService :: <color=green>Submiting event: <b>" +
                          targetEvent.EventID + " </b></color> \n" + targetEvent);
            }

            for (int i = 0; i < analyticsProviders.Length; i++)
            {
                BaseAnalyticsProvider provider = analyticsProviders[i];

                // TrackProviders is used as a flag set. For example, an event that returns Flurry
                // reaches only providers whose Provider is Flurry.
                if (!targetEvent.TrackProviders.HasFlag(provider.Provider))
                {
                    continue;
                }
                
                provider.AddEvent(targetEvent);
            }
        }

        /**************************************************/
        public void SetAge(int targetAge)
        {
            // Age and gender go to every provider; TrackProviders is not checked.
            for (int i = 0; i < analyticsProviders.Length; i++)
            {
                analyticsProviders[i].SetAge(targetAge);
            }
        }

        /**************************************************/
        public void SetGender(AnalyticsGender targetGender)
        {
            for (int i = 0; i < analyticsProviders.Length; i++)
            {
                analyticsProviders[i].SetGender(targetGender);
            }
        }

        #endregion
        
    }
}
