/*
 * Finds, groups and drives a vehicle's visual parts. VisualsGroup.GenerateGroups walks the model
 * hierarchy and files each child under the first transform type whose name appears in the child's
 * name. VehicleVisualsController keeps those groups and the renderers, either gathered by Refresh
 * or serialized, and answers the type lookups that effects and controllers make during their
 * Setup. It also toggles the renderers and dispatches matching show and hide events.
 * TyreRotationController spins each wheel's first child by the distance the wheel moved since the
 * last frame.
 */
using System.Collections.Generic;
using Pelsara.LaneRacers.Events;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public class TyreRotationController : BaseVehicleController
    {
        [SerializeField]
        private float wheelRadius = 1f;

        private Transform[] wheelTransforms;
        private Vector3[] previousPositions;

        public override void Setup(Vehicle vehicle)
        {
            base.Setup(vehicle);
            GetWheelTransforms();
        }

        private void GetWheelTransforms()
        {
            Transform wheelBL = Vehicle.VisualsController.GetTransform(VisualsTransformType.WheelBL);
            Transform wheelBR = Vehicle.VisualsController.GetTransform(VisualsTransformType.WheelBR);
            Transform wheelFL = Vehicle.VisualsController.GetTransform(VisualsTransformType.WheelFL);
            Transform wheelFR = Vehicle.VisualsController.GetTransform(VisualsTransformType.WheelFR);
            // The first child of each wheel transform is spun, not the wheel transform itself; the
            // order is BL, BR, FL, FR.
            wheelTransforms = new Transform[] { wheelBL.GetChild(0), wheelBR.GetChild(0), wheelFL.GetChild(0), wheelFR.GetChild(0) };
            // Seeding the previous positions here keeps the first frame from counting distance
            // from the world origin.
            previousPositions = new Vector3[] { wheelTransforms[0].position, wheelTransforms[1].position, wheelTransforms[2].position, wheelTransforms[3].position };
        }

        private void LateUpdate()
        {
            float wheelCircumference = wheelRadius * 2 * Mathf.PI;
            for (int i = 0; i < wheelTransforms.Length; i++)
            {
                // Distance has no sign, so the wheels turn the same way whatever the direction of
                // travel.
                float distance = Vector3.Distance(previousPositions[i], wheelTransforms[i].position);
                // Radius 1 and distance 2π give 1 turn, or 360 degrees.
                float rotationTurns = (distance / wheelCircumference);
                // Example: radius 0.5 gives a circumference of about 3.14, so moving 1.57 turns
                // the wheel 180 degrees about its local x axis.
                wheelTransforms[i].Rotate(Vector3.right, rotationTurns * 360);
                previousPositions[i] = wheelTransforms[i].position;
            }
        }
    }

    public class VehicleVisualsController : BaseVehicleController
    {
        [SerializeField]
        public Renderer[] Renderers;
        [SerializeField]
        public VisualsGroup[] VisualGroups;

        private Renderer bodyRenderer;

        public void SetRenderersVisible(bool toggle)
        {
            // With no renderers, nothing is toggled and no show or hide event is sent.
            if (Renderers == null)
            {
                return;
            }
            for (int i = 0; i < Renderers.Length; i++)
            {
                Renderers[i].enabled = toggle;
            }
            if (toggle)
            {
                // VehicleShadowController listens for these events.
                DispatchShowEvent();
            }
            else
            {
                DispatchHideEvent();
            }
        }

        private void DispatchHideEvent()
        {
            Vehicle.Dispatcher.Dispatch(this, new VehicleHideEvent());
        }

        private void DispatchShowEvent()
        {
            Vehicle.Dispatcher.Dispatch(this, new VehicleShowEvent());
        }

        public void Refresh()
        {
            // Rebuilds both arrays from the current hierarchy and replaces any serialized values.
            Renderers = transform.GetComponentsInChildren<Renderer>();
            VisualGroups = VisualsGroup.GenerateGroups(transform);
        }

        public Transform GetTransform(VisualsTransformType type)
        {
            VisualsGroup group = GetVisualsGroup(type);
            if (group == null)
            {
                return null;
            }
            // Returns the group's first transform, or null for an unknown type or an empty group.
            return group.Transforms.Count > 0 ? group.Transforms[0] : null;
        }

        public List<Transform> GetTransforms(VisualsTransformType type)
        {
            VisualsGroup group = GetVisualsGroup(type);
            if (group == null)
            {
                return null;
            }
            // The group's own list is returned, not a copy, so changing it changes the group.
            return group.Transforms;
        }

        public Renderer GetBodyRenderer()
        {
            if (bodyRenderer != null)
            {
                return bodyRenderer;
            }

            // Every renderer is scanned, so when several names contain "body" (ignoring case) the
            // last one wins; if none matches, null is returned and the next call scans again.
            for (int i = 0; i < Renderers.Length; i++)
            {
                Renderer rend = Renderers[i];

                if (rend.name.ToLower().Contains("body"))
                {
                    bodyRenderer = rend;
                }
            }

            return bodyRenderer;
        }

        private VisualsGroup GetVisualsGroup(VisualsTransformType type)
        {
            for (int i = 0; i < VisualGroups.Length; i++)
            {
                if (VisualGroups[i].Type == type)
                {
                    return VisualGroups[i];
                }
            }

            return null;
        }
    }

    [System.Serializable]
    public class VisualsGroup
    {
        /// <summary>
        /// Holds every value of VisualsTransformType.
        /// </summary>
        private readonly static VisualsTransformType[] TYPES = (VisualsTransformType[])(System.Enum.GetValues(typeof(VisualsTransformType)));

        [SerializeField]
        private VisualsTransformType type;
        [SerializeField]
        private List<Transform> transforms;

        public VisualsGroup(VisualsTransformType type)
        {
            this.type = type;
            this.transforms = new List<Transform>();
        }

        public VisualsTransformType Type
        {
            get
            {
                return type;
            }
        }

        public List<Transform> Transforms
        {
            get
            {
                return transforms;
            }
        }

        public static VisualsGroup[] GenerateGroups(Transform parent)
        {
            // One group is created for each type even when no child matches, so GetVisualsGroup
            // finds a group for every type.
            VisualsGroup[] groups = new VisualsGroup[TYPES.Length];
            for (int i = 0; i < TYPES.Length; i++)
            {
                groups[i] = new VisualsGroup(TYPES[i]);
            }
            GenerateGroups(parent, ref groups);

            return groups;
        }

        private static void GenerateGroups(Transform parent, ref VisualsGroup[] groups)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);

                for (int g = 0; g < groups.Length; g++)
                {
                    // A name such as "WheelFL_Mesh" contains WheelFL and joins that group; the
                    // break puts each child in at most one group, the first type in TYPES that
                    // matches.
                    if (child.name.Contains(groups[g].Type.ToString()))
                    {
                        groups[g].Transforms.Add(child);
                        break;
                    }
                }

                // Recursion runs for every child, matched or not, so groups list their transforms
                // in depth-first order.
                GenerateGroups(child, ref groups);
            }
        }
    }
}
