/*
 * Upgrade kinds: stat boosts, or perk, skin and trail unlocks.
 */
namespace Pelsara.LaneRacers.Gameplay {
	public enum UpgradeType
	{
		None,
		StatBoost,
		PerkUnlock,
		SkinUnlock,
		TrailUnlock,
	}
}
