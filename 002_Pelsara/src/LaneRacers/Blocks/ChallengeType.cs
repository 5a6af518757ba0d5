/*
 * Kinds of track challenge content: pickups, coins, flags, ramps, boost pads, sized slowing or
 * blocking obstacles, slopes and elevations.
 */
namespace Pelsara.LaneRacers.Blocks
{
	public enum ChallengeType
	{
		Pickup,
		Coin,
		Flag,
		Ramp,
		BoostPad,
		SlowingXs,
		SlowingS,
		SlowingM,
		SlowingL,
		SlowingXl,
		BlockingM,
		BlockingL,
		BlockingXl,
		SlopeL,
		ElevationM,
		ElevationXl,
		ElevationXlEnd,
		SlopeXl,
		ElevationL
	}
}
