/*
 * A scene-authored camera position. It takes its pose from the object's transform and its field of
 * view from a serialized field limited to 1..90. The field-of-view mode becomes a 0 or 1 blend
 * value.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Camera
{
    public class CameraPositionComponent : CameraPositionComponentBase
    {
        [SerializeField]
        private FixateFieldOfViewMode fixateFieldOfViewMode;

        [SerializeField]
        [Range(1, 90)]
        private float fieldOfView = 50;

        public override float FixateFieldOfViewLerp
        {
            // Vertical maps to 0 and any other mode maps to 1. At 0,
            // ICameraPositionExtensions.SetCameraOnThis divides the field of view by the aspect
            // ratio.
            get { return fixateFieldOfViewMode == FixateFieldOfViewMode.Vertical ? 0 : 1; }
        }

        public override float FieldOfView
        {
            get { return fieldOfView; }
        }

        public FixateFieldOfViewMode FixateFieldOfViewMode
        {
            get { return fixateFieldOfViewMode; }
        }


        public override Vector3 Position
        {
            get { return transform.position; }
        }

        public override Quaternion Rotation
        {
            get { return transform.rotation; }
        }
    }
}
