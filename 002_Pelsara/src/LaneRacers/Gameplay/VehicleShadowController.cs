/*
 * Shrinks and fades a vehicle's shadow as the vehicle rises, and hides it together with the
 * vehicle. Each OnUpdate maps height to a scale and a _Transparency value, written through a
 * property block. Show and hide events from the dispatcher toggle the renderer, and OnReset drops
 * those listeners. Setup must run before OnUpdate, because it creates the property block.
 */
using Pelsara.LaneRacers.Events;
using UnityEngine;


namespace Pelsara.LaneRacers.Gameplay
{
    public class VehicleShadowController : BaseVehicleController
    {
        private const string SHADER_KEY = "_Transparency";

        private float maxHeight = 10f;
        private float minTransparency = .1f;

        [SerializeField]
        private MeshRenderer renderer;

        MaterialPropertyBlock propertyBlock;

        public override void OnUpdate()
        {
            float scaleFactor = 1f - Mathf.Clamp01(Vehicle.HeightController.HeightOffset / maxHeight);
            transform.localScale = Vector3.one * scaleFactor;
            // Example: height 5 gives scale 0.5 and 0.9 * 0.5 + 0.1 = 0.55; at height 10 or more,
            // the scale is 0 and the value is 0.1.
            propertyBlock.SetFloat(SHADER_KEY, (1f - minTransparency) * scaleFactor + minTransparency);
            renderer.SetPropertyBlock(propertyBlock);
        }

        public override void Setup(Vehicle vehicle)
        {
            base.Setup(vehicle);
            propertyBlock = new MaterialPropertyBlock();
            Vehicle.Dispatcher.Listen<VehicleHideEvent>(OnVehicleHideEvent);
            Vehicle.Dispatcher.Listen<VehicleShowEvent>(OnVehicleShowEvent);
        }

        private void OnVehicleShowEvent(VehicleShowEvent obj)
        {
            renderer.enabled = true;
        }

        private void OnVehicleHideEvent(VehicleHideEvent obj)
        {
            renderer.enabled = false;
        }

        public override void OnReset()
        {
            base.OnReset();
            Vehicle.Dispatcher.ReleaseAll(this);
        }
    }
}
