/*
 * 2D geometry helpers: barycentric coordinates of a point in a triangle, by dot products or by
 * cross products, and a test of whether an edge faces away from a light direction.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Utility
{
	public static class MathUtility
	{
		/// <summary>
		/// u, v and w weight a, b and c and sum to 1. Example: a=(0,0), b=(1,0), c=(0,1),
		/// p=(0.25,0.25) gives d00=1, d01=0, d11=1, d20=d21=0.25, denom=1, so v=w=0.25 and u=0.5.
		/// Collinear corners give denom 0 and non-finite results.
		/// </summary>
		public static void Barycentric(Vector2 p, Vector2 a, Vector2 b, Vector2 c, out float u, out float v, out float w)
        {
			var v0 = b - a;
			var v1 = c - a;
			var v2 = p - a;

			float d00 = Vector2.Dot(v0, v0);
			float d01 = Vector2.Dot(v0, v1);
			float d11 = Vector2.Dot(v1, v1);
			float d20 = Vector2.Dot(v2, v0);
			float d21 = Vector2.Dot(v2, v1);
			float denom = d00 * d11 - d01 * d01;
			v = (d11 * d20 - d01 * d21) / denom;
			w = (d00 * d21 - d01 * d20) / denom;
			u = 1.0f - v - w;
		}

		/// <summary>
		/// Cramer's rule with d, the 2D cross product of the two edges (twice the signed area). It
		/// gives the same v and w as Barycentric.
		/// </summary>
		public static void FastBaryCentric(Vector2 p, Vector2 a, Vector2 b, Vector2 c, out float u, out float v, out float w)
		{
			var v0 = b - a;
			var v1 = c - a;
			var v2 = p - a;
			var d = v0.x * v1.y - v1.x * v0.y;
			v = (v2.x * v1.y - v1.x * v2.y) / d;
			w = (v0.x * v2.y - v2.x * v0.y) / d;
			u = 1.0f - v - w;
		}

		/// <summary>
		/// Takes the unit edge direction from 'to' toward 'from' and turns it 90° clockwise to (y,
		/// -x). A positive dot with lightDirection means shadow. Example: from (1,0), to (0,0)
		/// gives normal (0,-1), and light (0,-1) gives dot 1, so true. A zero-length edge gives dot
		/// 0, so false.
		/// </summary>
		public static bool IsInShadow(Vector2 from, Vector2 to, Vector2 lightDirection)
		{
			var v = (from - to).normalized;
			v = new Vector2(v.y, -v.x);


			var dot = Vector2.Dot(v, lightDirection);
			var isInShadow = dot > 0;
			return isInShadow;

		}
	}
}
