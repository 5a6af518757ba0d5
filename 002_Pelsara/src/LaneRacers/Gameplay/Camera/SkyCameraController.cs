/*
 * Keeps a sky camera aligned with the main gameplay camera by copying its rotation and field of
 * view every LateUpdate. Position is not copied.
 */
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Camera
{
    /// <summary>
    /// Order 10 runs this LateUpdate after default-order scripts, so it copies the pose
    /// CameraController has already written for the frame.
    /// </summary>
    [DefaultExecutionOrder(10)]
    public class SkyCameraController : MonoBehaviour
    {
        [Inject] private CameraController cameraController;

        [SerializeField] private UnityEngine.Camera skyCamera;

        void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        void LateUpdate()
        {
            skyCamera.transform.rotation = cameraController.Camera.transform.rotation;
            skyCamera.fieldOfView = cameraController.Camera.fieldOfView;

        }
    }
}
