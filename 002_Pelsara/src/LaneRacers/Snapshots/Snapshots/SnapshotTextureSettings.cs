/*
 * Creates snapshot render textures with a 16-bit depth buffer. The height is the SnapshotSize
 * value and the width comes from the serialized ratio: ratio (2,1) at height 256 gives width 512.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Snapshots
{
	public class SnapshotTextureSettings : MonoBehaviour
	{
		public const int DEFAULT_TEXTURE_HEIGHT = 256;

		[SerializeField]
		private Vector2 textureSizeRatio = new Vector2(1, 1);

		public RenderTexture CreateTexture(SnapshotSize size)
		{
			int height = (int)size;
			int width = Mathf.RoundToInt(height / textureSizeRatio.y * textureSizeRatio.x);

			return RenderTextures.Obtain(width, height, 16);
		}


		/// <summary>
		/// The default texture is square, with both sides set to the size value.
		/// </summary>
		public static RenderTexture CreateDefaultTexture(SnapshotSize size)
		{
			return RenderTextures.Obtain((int)size, (int)size, 16);
		}
	}
}
