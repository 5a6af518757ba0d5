/*
 * Shows a light's state by shifting the main texture's tiling and offset through a per-renderer
 * property block, so lights that share one material can still differ.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Graphics {

	[RequireComponent(typeof(MeshRenderer))]
	public class TrafficLight : MonoBehaviour {
		private const string TILING_KEY = "_MainTex_ST";

		[SerializeField]
		private TrafficLightState state;

		private MeshRenderer meshRenderer;
		private MaterialPropertyBlock propertyBlock;

		protected virtual void Awake() {
			meshRenderer = GetComponent<MeshRenderer>();
			propertyBlock = new MaterialPropertyBlock();
			SetState(state);
		}

		/// <summary>
		/// Sets a traffic light state.
		/// </summary>
		public void SetState(TrafficLightState state) {
			this.state = state;
			// Reading the current block first keeps any other values already set on this renderer.
			meshRenderer.GetPropertyBlock(propertyBlock);
			// The texture is shown one third at a time, and the x offset works out to 0.33 times
			// the state's int value, so a value of 2 gives 0.66.
			propertyBlock.SetVector(TILING_KEY, new Vector4(0.33f, 1f, 0.33f + 0.33f * ((int) state - 1), 1f));
			meshRenderer.SetPropertyBlock(propertyBlock);
		}
	}

}
