using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Camera
{
    /// <summary>
    /// Drives its camera's field of view so a shot frames alike on any screen shape: the angle is
    /// blended from FieldOfView / aspect (clamped to 1..179) at FixateFieldOfViewLerp 0 to the plain
    /// FieldOfView at 1. The camera renders while this component is switched on.
    /// </summary>
    [RequireComponent(typeof(UnityEngine.Camera))]
    public class AspectCamera : MonoBehaviour
    {
        [SerializeField]
        private float fieldOfView = 60.0f;

        [SerializeField]
        private float fixateFieldOfViewLerp = 1.0f;

        private UnityEngine.Camera cachedCamera;

        public UnityEngine.Camera Camera
        {
            get
            {
                if (cachedCamera == null)
                {
                    cachedCamera = GetComponent<UnityEngine.Camera>();
                }

                return cachedCamera;
            }
        }

        public float FieldOfView
        {
            get { return fieldOfView; }
            set
            {
                fieldOfView = value;
                UpdateAspectRatioFoV();
            }
        }

        public float FixateFieldOfViewLerp
        {
            get { return fixateFieldOfViewLerp; }
            set
            {
                fixateFieldOfViewLerp = value;
                UpdateAspectRatioFoV();
            }
        }

        /// <summary>
        /// Applies the blended angle for the camera's current aspect; called again after the target
        /// texture (and so the aspect) changes.
        /// </summary>
        public void UpdateAspectRatioFoV()
        {
            Camera.fieldOfView = Mathf.Lerp(Mathf.Clamp(fieldOfView / Camera.aspect, 1, 179), fieldOfView, fixateFieldOfViewLerp);
        }

        private void OnEnable()
        {
            Camera.enabled = true;
        }

        private void OnDisable()
        {
            Camera.enabled = false;
        }
    }
}
