/*
 * What a collectable's level lock depends on, with Unknown at 0 as the default.
 */
namespace Pelsara.LaneRacers.Metagame {
	public enum LevelLockType
	{
		Unknown,
		None,
		Vehicle,
		CupReward
	}
}
