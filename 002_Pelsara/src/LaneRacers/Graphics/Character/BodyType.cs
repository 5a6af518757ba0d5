/*
 * Body types as flags 1 and 2; both together make 3.
 */
using System;

namespace Pelsara.LaneRacers.Graphics.Character
{
	[Flags]
	public enum BodyType
	{
		Male = 1,
		Female = 2
	}
}
