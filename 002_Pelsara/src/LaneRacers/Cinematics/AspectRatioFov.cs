/*
 * Keeps the camera's vertical field of view at fieldOfView on screens at least as wide as
 * swapAspectRatio. On narrower screens it instead holds the horizontal angle that fieldOfView
 * would give at swapAspectRatio, and derives the vertical angle from that. The value is worked out
 * only in Start and in SetFov, so a resize is not picked up until one of them runs again.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Cinematics
{
    [ExecuteInEditMode]
    public class AspectRatioFov : MonoBehaviour
    {
        [SerializeField]
        private float fieldOfView = 60f;

        /// <summary>
        /// This is the width/height ratio at which the camera switches from a fixed vertical angle
        /// to a fixed horizontal one.
        /// </summary>
        [SerializeField]
        private float swapAspectRatio = 0.5625f;

        private float widthFov;
        private float aspect;
        private Camera camera;

        /// <summary>
        /// This needs a Camera on the same GameObject.
        /// </summary>
        private void Start()
        {
            camera = GetComponent<Camera>();

            widthFov = GetWidthFov(fieldOfView);
            camera.fieldOfView = GetFov();
        }

        public void SetFov(float fov)
        {
            fieldOfView = fov;
            widthFov = GetWidthFov(fieldOfView);

            camera.fieldOfView = GetFov();
        }

        private float GetFov()
        {
            aspect = Screen.width / (float) Screen.height;

            return aspect >= swapAspectRatio ? fieldOfView : GetHeightFov(widthFov);
        }

        /// <summary>
        /// For example, 60 degrees at a ratio of 0.5625 gives 2·atan(0.5625·tan 30°) ≈ 36 degrees
        /// of horizontal view.
        /// </summary>
        private float GetWidthFov(float heightFov)
        {
            float cameraAngle = heightFov;
            float screenAspectRatio = swapAspectRatio;
            float screenSize = 1f;

            return GetAngleOnOtherAxis(screenSize, cameraAngle, screenAspectRatio);
        }

        /// <summary>
        /// For example, a 1080×2400 screen with a 36-degree horizontal view gives
        /// 2·atan(2400/1080·tan 18°) ≈ 71.6 degrees vertically.
        /// </summary>
        private float GetHeightFov(float widthFov)
        {
            float cameraAngle = widthFov;

            float screenSize = Screen.width / 2f;
            float screenSizeOtherAxis = Screen.height / 2f;

            return GetAngleOnOtherAxis(screenSize, cameraAngle, screenSizeOtherAxis);
        }

        /// <summary>
        /// Works out 2·atan(other / size · tan(angle/2)) in degrees, which converts a view angle
        /// across one screen axis into the angle across the other.
        /// </summary>
        private static float GetAngleOnOtherAxis(float screenSize, float cameraAngle, float screenSizeOtherAxis)
        {
            cameraAngle /= 2f;

            float screenSizeOtherAxisHalf = (screenSize / Mathf.Tan(cameraAngle * Mathf.Deg2Rad));

            return Mathf.Rad2Deg * Mathf.Atan(screenSizeOtherAxis / screenSizeOtherAxisHalf) * 2f;
        }
    }
}
