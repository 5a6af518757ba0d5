/*
 * A UI component that reports a configured event id to the AnalyticsService when a subclass calls
 * Submit.
 */
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;

namespace Pelsara.LaneRacers.Analytics.Events
{
	public class BaseUIEventReporter : MonoBehaviour
	{
		#region Fields

		/**************************************************/
		private static ServiceReference<AnalyticsService> analyticsService;

		/**************************************************/
		[SerializeField]
		[AnalyticsEventID]
        private string eventID;

		#endregion

		#region Methods

		/**************************************************/
		protected void Submit()
		{
			// Each call builds a new UIAnalyticsEvent, so repeated submits send repeated events.
			analyticsService.Reference.AddEvent(new UIAnalyticsEvent(eventID));
		}

		#endregion
	}
}
