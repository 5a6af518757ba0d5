/*
 * Snapshot composition: the object only or the full scene.
 */
namespace Pelsara.LaneRacers.Snapshots.Snapshots {
	public enum SnapshotCompositionType
	{
		ObjectOnly,
		FullScene
	}
}
