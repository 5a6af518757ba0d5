/*
 * Collectable lock state. Locked is 1 and Unlocked is 2, so the default 0 matches neither.
 */
namespace Pelsara.LaneRacers.Metagame {
	public enum CollectableState
	{
		Locked = 1,
		Unlocked = 2
	}
}
