/*
 * Cup progress: locked, in progress or completed.
 */
namespace Pelsara.LaneRacers.Metagame.Cups
{
	public enum CupStates
	{
		Locked,
		InProgress,
		Completed
	}
}
