using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Visuals
{
	/// <summary>
	/// The glow pass of a snapshot camera: the objects carrying an enabled <see cref="GlowObjectCmd"/>
	/// drawn in their colour and blurred by the glow size. It is switched on only for shots that glow.
	/// </summary>
	public class GlowController : MonoBehaviour
	{
		private Vector2 glowSize;

		/// <summary>
		/// Takes the blur size for the next render. Nothing is drawn headless, so the pass is only
		/// recorded.
		/// </summary>
		public void RebuildCommandBuffer(Vector2 glowSize)
		{
			this.glowSize = glowSize;
		}
	}
}
