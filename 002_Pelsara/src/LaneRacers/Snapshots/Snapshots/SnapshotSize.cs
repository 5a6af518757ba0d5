/*
 * Snapshot sizes whose values are their numbers: 96, 128, 256 and 512.
 */
namespace Pelsara.LaneRacers.Snapshots.Snapshots
{
	public enum SnapshotSize
	{
		Tiny = 96,
		Small = 128,
		Medium = 256,
		Large = 512
	}
}
