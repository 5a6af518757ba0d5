/*
 * Computes the four world-space corners of a flat rectangle.
 */
using UnityEngine;

namespace Pelsara.LaneRacers
{
	public static class PrimitiveUtility
	{
		/// <summary>
		/// size holds half-extents: corners sit at ±size.x and ±size.y in the local XZ plane, so
		/// the rectangle is 2·size across. Order is (-,-), (+,-), (+,+), (-,+), each rotated, then
		/// offset by position.
		/// </summary>
		public static Vector3[] GetPlaneVertices(Vector3 position, Quaternion rotation, Vector2 size)
		{
			return new Vector3[]
			{
				position + rotation * new Vector3(-size.x, 0f, -size.y),
				position + rotation * new Vector3(size.x, 0f, -size.y),
				position + rotation * new Vector3(size.x, 0f, size.y),
				position + rotation * new Vector3(-size.x, 0f, size.y)
			};
		}
	}
}
