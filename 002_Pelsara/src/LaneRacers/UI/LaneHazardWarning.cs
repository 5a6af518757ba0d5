/*
 * Places a hazard warning sprite at a given world point with a given opacity, and turns it to
 * match the camera's rotation each frame.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Gameplay.Camera;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class LaneHazardWarning : MonoBehaviour
    {
        [Inject] protected CameraController CameraController;

        [SerializeField]
        private SpriteRenderer graphic;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        public void Set(Vector3 anchor, float alpha)
        {
            transform.position = anchor;

            // Color is a struct, so it is copied, changed and written back; alpha is expected in
            // the 0 to 1 range.
            Color graphicColor = this.graphic.color;
            graphicColor.a = alpha;
            this.graphic.color = graphicColor;
        }

        /// <summary>
        /// Copying the camera's rotation keeps the sprite facing the same way as the view.
        /// </summary>
        private void Update() { transform.rotation = CameraController.Camera.transform.rotation; }
    }
}
