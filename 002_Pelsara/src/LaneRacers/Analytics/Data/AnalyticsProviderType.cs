/*
 * Analytics backends as bit flags 1, 2 and 4, which combine with OR.
 */
using System;

namespace Pelsara.LaneRacers.Analytics.Data
{
	[Flags]
	public enum AnalyticsProviderType
	{
		Seltalio = 1,
		Flurry = 1 << 1,
		Facebook = 1 << 2
	}
}
