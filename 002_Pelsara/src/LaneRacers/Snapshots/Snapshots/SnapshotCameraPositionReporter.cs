/*
 * Reports the SnapshotCameraPositionComponent on its own GameObject to LocatorService under a
 * SnapshotCameraLocationID set in the inspector. The two components require each other, so each
 * always has the other present.
 */
using Pelsara.LaneRacers.Snapshots.Camera;
using Pelsara.LaneRacers.Snapshots.Gameplay.Locations;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Snapshots {

  [RequireComponent(typeof(SnapshotCameraPositionComponent))]
  public class SnapshotCameraPositionReporter : LocationReporter<SnapshotCameraPositionComponent> {

    [SerializeField]
    private SnapshotCameraLocationID snapshotCameraLocationID;

    private SnapshotCameraPositionComponent component;

    public override LocationID LocationID {
      get {
        return snapshotCameraLocationID;
      }
    }

    protected override SnapshotCameraPositionComponent Component {
      get {
        // The component is cached after the first lookup, and Unity's null check fetches it again
        // once it has been destroyed.
        if (component == null) {
          component = base.GetComponent<SnapshotCameraPositionComponent>();
        }

        return component;
      }
    }

    public SnapshotCameraPositionComponent CameraPositionComponent {
      get {
        return Component;
      }
    }
  }
}
