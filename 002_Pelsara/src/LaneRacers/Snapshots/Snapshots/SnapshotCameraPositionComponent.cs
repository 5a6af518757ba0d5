/*
 * A snapshot camera-position component that holds a composition type, a mockup frame, shadow
 * objects and an object pivot. It forwards objects that are added or removed to that pivot. It
 * requires SnapshotCameraPositionReporter, which publishes it as a location.
 */
using Pelsara.LaneRacers.Snapshots.Camera;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Snapshots {

  [RequireComponent(typeof(SnapshotCameraPositionReporter))]
  public class SnapshotCameraPositionComponent : CameraPositionComponent {

    [SerializeField]
    private SnapshotCompositionType composition;

    public Sprite mockupFrame;

    [SerializeField]
    public GameObject blobShadow;

    [SerializeField]
    public GameObject renderedShadow;

    [SerializeField]
    public GameObject shadowCamera;

    [SerializeField]
    private SnapshotObjectPivot objectPivot;

    public SnapshotCompositionType Composition {
      get {
        return composition;
      }
    }

    public SnapshotObjectPivot ObjectPivot {
      get {
        // The pivot is fetched or added lazily on the parent's GameObject; a transform without a
        // parent throws here.
        if (objectPivot == null) {
          objectPivot = base.transform.parent.gameObject.GetOrAddComponent<SnapshotObjectPivot>();
        }

        return objectPivot;
      }
    }

    public void AddObject(GameObject gameObject) {
      ObjectPivot.AddObject(gameObject);
    }

    public void RemoveObject(GameObject gameObject) {
      ObjectPivot.RemoveObject(gameObject);
    }
  }
}
