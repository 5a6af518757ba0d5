/*
 * Each frame, tests a sphere at an offset from this object against the shader-properties layer and
 * activates the ShaderProperties on the first collider found. A gizmo draws the same sphere in the
 * editor.
 */
using Pelsara.LaneRacers.Snapshots.Visuals;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Camera
{
    public class CameraShaderPropertiesUpdater : MonoBehaviour
    {
        [SerializeField]
        private Vector3 queryOffset;

        [SerializeField]
        private float querySphereRadius = 0.1f;


        /// <summary>
        /// This static buffer is shared by every instance and holds at most 10 hits, but only index
        /// 0 is read.
        /// </summary>
        private static readonly Collider[] colliderResults = new Collider[10];


        private void Update()
        {
            var numberOfCollisions = Physics.OverlapSphereNonAlloc(transform.TransformPoint(queryOffset), querySphereRadius,
                colliderResults, Layers.SHADER_PROPERTIES_MASK);
            if(numberOfCollisions > 0)
            {
                var shaderProperties = colliderResults[0].GetComponent<ShaderProperties>();
				shaderProperties.ActivateShaderProperties();
            }
        }

        private void OnDrawGizmos()
        {
            // Drawing in local space makes the wire sphere sit at queryOffset, which is the same
            // point that TransformPoint queries.
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireSphere(queryOffset, querySphereRadius);
        }
    }
}
