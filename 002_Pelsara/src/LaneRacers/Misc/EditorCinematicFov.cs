/*
 * Copies the field of view from the parent Cinematic onto this object's Camera every frame, in
 * edit mode as well as play mode.
 */
using Pelsara.LaneRacers.Cinematics;
using UnityEngine;

namespace Pelsara.LaneRacers.Misc
{
    [ExecuteInEditMode]
    public class EditorCinematicFov : MonoBehaviour
    {
        private Cinematic cinematic;
        private new Camera camera;

        private void OnEnable()
        {
            // References are cached on enable, so a Cinematic or Camera added later is only picked
            // up after the component is re-enabled.
            cinematic = GetComponentInParent<Cinematic>();
            camera = GetComponent<Camera>();
        }

        private void Update()
        {
            if (cinematic != null && camera != null)
            {
                camera.fieldOfView = cinematic.GetFieldOfView();
            }
        }
    }
}
