/*
 * Bundles a dispatch's sender, its payload and the payload's type.
 */
using System;

namespace Pelsara.LaneRacers.EventTracking
{
	public struct DispatchCommand
	{
		public object sender;
		public object data;
		public Type dataType;
	}
}
