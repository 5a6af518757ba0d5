/*
 * Reward wheel tiers: gold, silver and bronze.
 */
namespace Pelsara.LaneRacers.UI {
	public enum RewardsWheelType
	{
		Gold,
		Silver,
		Bronze
	}
}
