using UnityEngine;

namespace Pelsara.LaneRacers.Blocks
{
	/// <summary>
	/// Provides scale utitilies and managment for blocks and other track instances.
	/// </summary>
	public static class BlockUtility
	{

		/// <summary>
		/// The length of one block.
		/// </summary>
		public const float BLOCK_SIZE = 50f;
		/// <summary>
		/// The height of the block.
		/// </summary>
		public const float BLOCK_HEIGTH = 2f;
		/// <summary>
		/// The width of the track.
		/// </summary>
		public const float TRACK_WIDTH = 2f;
		/// <summary>
		/// The rotation snap of blocks.
		/// </summary>
		public const float ROTATE_SNAP = 90f;
		/// <summary>
		/// The snap vector for block placement.
		/// </summary>
		public static readonly Vector3 BLOCK_SNAP = new Vector3(BLOCK_SIZE, BLOCK_HEIGTH, BLOCK_SIZE);

		/// <summary>
		/// Snap the value to a specific size.
		/// </summary>
		/// <param name="value">The vector to snap.</param>
		/// <returns>The snapped vector.</returns>
		public static Vector3 SnapVector(Vector3 value)
		{
			return SnapVector(value, BLOCK_SNAP);
		}

		/// <summary>
		/// Snap the value vectors to the specific snap vectors.
		/// </summary>
		/// <param name="value">The vector to snap.</param>
		/// <param name="snapSize">The size to snap the vector too.</param>
		/// <returns>The snapped vector.</returns>
		public static Vector3 SnapVector(Vector3 value, Vector3 snapSize)
		{
			return new Vector3(SnapValue(value.x, snapSize.x), SnapValue(value.y, snapSize.y),
			                   SnapValue(value.z, snapSize.z));
		}

		/// <summary>
		/// Snapps the value to the nearest snap size.
		/// </summary>
		/// <param name="value">The value to snap.</param>
		/// <param name="snap">The snap size.</param>
		/// <returns>The snapped value.</returns>
		public static float SnapValue(float value, float snap)
		{
			// A zero or negative snap size leaves the value unchanged, which also avoids a modulo
			// by zero.
			if(snap < float.Epsilon)
			{
				return value;
			}

			// The C# remainder keeps the sign of value, so a negative modular is shifted up by one
			// step to give the offset above the lower multiple.
			float modular = value % snap;
			if(modular < 0f)
			{
				modular += snap;
			}

			// Values at exactly half a step round up, so 25 with a snap of 50 gives 50 and 24
			// gives 0.
			if(modular < snap * 0.5f)
			{
				return value - modular;
			}
			else
			{
				return value + snap - modular;
			}
		}
	}
}
