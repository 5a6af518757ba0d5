/*
 * Serializable start slot: a lane and an offset, assigned to AI racers.
 */
using System;
using Pelsara.LaneRacers.Blocks;
namespace Pelsara.LaneRacers.TrackGeneration
{
	[Serializable]
	public class StartPosition
	{
		public float Offset;
		public TrackLane Lane;
	}
}
