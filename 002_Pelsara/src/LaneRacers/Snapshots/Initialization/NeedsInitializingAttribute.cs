/*
 * A marker attribute with no data or usage restrictions.
 */
using System;

namespace Pelsara.LaneRacers.Snapshots.Initialization
{
	public class NeedsInitializingAttribute : Attribute
	{
		public NeedsInitializingAttribute()
		{
		}
	}
}
