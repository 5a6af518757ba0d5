/*
 * Spins a UI element continuously at a constant per-axis angular speed.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class RotateRectTransform : MonoBehaviour
    {
        [SerializeField]
        private Vector3 speed = new Vector3(0, 0, 10f);

        private RectTransform cachedRectTransform;

        private RectTransform rectTransform
        {
            get
            {
                if (null == this.cachedRectTransform)
                {
                    // RequireComponent ensures this transform is a RectTransform, so the cast
                    // holds; the result is cached after the first access.
                    this.cachedRectTransform = (RectTransform)this.transform;
                }

                return this.cachedRectTransform;
            }
        }

        private void Update()
        {
            var currentRotation = this.rectTransform.localEulerAngles;
            // Scaling by deltaTime makes the speed frame-rate independent.
            currentRotation += speed * Time.deltaTime;
            this.rectTransform.localEulerAngles = currentRotation;
        }
    }
}
