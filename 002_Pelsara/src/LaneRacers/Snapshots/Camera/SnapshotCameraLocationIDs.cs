using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Camera {

  /// <summary>
  /// Asset listing the SnapshotCameraLocationID values.
  /// </summary>
  [CreateAssetMenu(menuName = "LocationIDs/Snapshot/SnapshotCameraLocationIDs", fileName = "SnapshotCameraLocationIDs")]
  public class SnapshotCameraLocationIDs : Enum<SnapshotCameraLocationID> {

  }
}
