/*
 * Difficulty bit flags: Easy is 1, Medium 2 and Hard 4, while All is -1 and so sets every bit.
 */
using System;

namespace Pelsara.LaneRacers.Blocks
{
	[Flags]
	public enum Difficulty
	{
		All = -1,
		
		None = 0,
		
		Easy = 1,
		Medium = 2,
		Hard = 4,
	}
}
