/*
 * Stores a camera position as a plain mutable value. Other code fills it with CopyFrom or LerpFrom
 * and then reads it as an ICameraPosition.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Camera
{
    public class CameraPosition : ICameraPosition
    {
        private float fixateFieldOfViewLerp;
        private float fieldOfView;
        private Vector3 position;
        private Quaternion rotation;


        #region constructors

        /// <summary>
        /// Copies the four values at construction, so later changes to basedOn are not followed.
        /// </summary>
        public CameraPosition(ICameraPosition basedOn)
        {
            fixateFieldOfViewLerp = basedOn.FixateFieldOfViewLerp;
            position = basedOn.Position;
            rotation = basedOn.Rotation;
            fieldOfView = basedOn.FieldOfView;
        }

        /// <summary>
        /// Leaves every field at its default, so Rotation starts as the all-zero quaternion rather
        /// than identity.
        /// </summary>
        public CameraPosition()
        {
        }

        #endregion

        #region properties

        public float FixateFieldOfViewLerp
        {
            get { return fixateFieldOfViewLerp; }
            set { fixateFieldOfViewLerp = value; }
        }

        public float FieldOfView
        {
            get { return fieldOfView; }
            set { fieldOfView = value; }
        }

        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Quaternion Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        #endregion

        /// <summary>
        /// Overwrites this same instance, so everyone holding the reference sees the new values.
        /// </summary>
        public void CopyFrom(ICameraPosition basedOn)
        {
            fixateFieldOfViewLerp = basedOn.FixateFieldOfViewLerp;
            position = basedOn.Position;
            rotation = basedOn.Rotation;
            fieldOfView = basedOn.FieldOfView;
        }

        /// <summary>
        /// Mathf.Lerp, Vector3.Lerp and Quaternion.Lerp clamp lerp to 0..1. For example, lerp 0.25
        /// puts the position a quarter of the way from `from` to `to`, and a lerp above 1 stays at
        /// `to`.
        /// </summary>
        public void LerpFrom(ICameraPosition from, ICameraPosition to, float lerp)
        {
            fixateFieldOfViewLerp = Mathf.Lerp(from.FixateFieldOfViewLerp, to.FixateFieldOfViewLerp, lerp);
            position = Vector3.Lerp(from.Position, to.Position, lerp);
            rotation = Quaternion.Lerp(from.Rotation, to.Rotation, lerp);
            fieldOfView = Mathf.Lerp(from.FieldOfView, to.FieldOfView, lerp);
        }
    }
}
