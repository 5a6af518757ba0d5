/*
 * Turns this transform every frame, in edit mode as well, to face LookAtTransform with world up;
 * it does nothing while that is unset.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Misc
{
    [ExecuteInEditMode]
    public class EditorLookAt : MonoBehaviour
    {
        public Transform LookAtTransform;

        private void Update()
        {
            if (LookAtTransform != null)
            {
                transform.LookAt(LookAtTransform, Vector3.up);
            }
        }
    }
}
