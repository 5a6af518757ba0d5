using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Gameplay.Locations.Camera {

  /// <summary>
  /// Asset listing the CameraID values.
  /// </summary>
  [CreateAssetMenu(menuName = "Database/CameraIDs")]
  public class CameraIDs : Enum<CameraID> {

  }
}
