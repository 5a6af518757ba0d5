/*
 * A marker PropertyAttribute for string fields that hold an analytics event id. It carries no
 * data.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Analytics.Events
{
	public class AnalyticsEventIDAttribute : PropertyAttribute 
	{
		#region Methods

#pragma warning disable
		/**************************************************/
		public AnalyticsEventIDAttribute()
		{
		}
#pragma warning restore

		#endregion
	}
}
