/*
 * Abstract MonoBehaviour base for camera positions placed in a scene. Subclasses supply the four
 * ICameraPosition values. ExecuteInEditMode makes its lifecycle run in the editor as well.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Camera
{
    [ExecuteInEditMode]
    public abstract class CameraPositionComponentBase : MonoBehaviour, ICameraPosition
    {
        #region other

        #region ICameraPosition

        public abstract float FixateFieldOfViewLerp { get; }

        public abstract float FieldOfView { get; }

        public abstract Vector3 Position { get; }

        public abstract Quaternion Rotation { get; }

        #endregion

        /// <summary>
        /// Reads the world rotation's Euler y in degrees, which Unity reports in 0..360.
        /// </summary>
        public virtual float GetYRotationAngle()
        {
            return transform.rotation.eulerAngles.y;
        }

        #endregion
    }
}
