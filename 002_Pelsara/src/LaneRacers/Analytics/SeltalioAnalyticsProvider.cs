/*
 * Forwards analytics events to the EventLogger singleton, which Initialize configures through
 * SeltalioLoggerHelper, so Initialize has to run before any event is added.
 */
using System.Collections.Generic;
using Seltalio.Common.Backend;
using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.Analytics.Events;
using Scripts.Analytics;
using UnityEngine;

namespace Pelsara.LaneRacers.Analytics
{
	/// <summary>
	/// Sends events to Seltalio's EventLogger; sendAsync is passed through to every call.
	/// </summary>
	public class SeltalioAnalyticsProvider : BaseAnalyticsProvider
	{
		public override AnalyticsProviderType Provider
		{
			get { return AnalyticsProviderType.Seltalio; }
		}

		[SerializeField] private bool sendAsync = true;

		public override void Initialize()
		{
			SeltalioLoggerHelper.SetupSeltalioLogger();
		}

		protected override void AddEvent(string targetEvent, Dictionary<string, string> targetParameters)
		{
			EventLogger.instance.LogEvent( targetEvent, targetParameters, sendAsync );
		}

		protected override void AddEvent(string targetEvent)
		{
			// Events without parameters pass null as the parameter dictionary.
			EventLogger.instance.LogEvent( targetEvent, null, sendAsync );
		}

		/// <summary>
		/// Purchases get no special handling: they are logged as an ordinary event under the
		/// purchase event's ID with the given parameters.
		/// </summary>
		protected override void AddPurchaseEvent(IAPAnalyticsEvent targetEvent, Dictionary<string, string> additionalParameters)
		{
			AddEvent( targetEvent.EventID, additionalParameters );
		}
	}
}
