using System;
using UnityEngine;

namespace Pelsara.Splines
{
	/// <summary>
	/// A spline of biarcs: each segment runs from its start point to its end point as two circular
	/// arcs that meet with a common tangent, leaving along the start handle and arriving along the end
	/// handle. Distances are arc lengths, so equal steps of distance are equal steps along the curve.
	/// Data file fields (on the component inside a prefab, see Resources):
	/// <code>
	/// { "$type": "Pelsara.Splines.BiarcSpline", "isLooping": false, "points": [
	///   { "position": {"x":0,"y":0,"z":0}, "rotation": {"x":0,"y":0,"z":0,"w":1}, "scale": {"x":1,"y":1,"z":1} }, ... ] }
	/// </code>
	/// "points" holds 3n + 1 entries for n segments, in the object's local space: start point, start
	/// handle, end handle, end point (which starts the next segment), and so on. A handle's direction
	/// from its point is the tangent there; the ratio of the two handle lengths places the joint of the
	/// arcs (equal lengths on a 90 degree turn give a single quarter circle). A point's rotation gives
	/// the up direction there, blended along the segment; a missing rotation means up = +y. "scale" is
	/// optional. "isLooping" adds a closing segment from the last point back to the first.
	/// </summary>
	public class BiarcSpline : Spline
	{
		/// <summary>
		/// A circular arc (or a line when its curvature is zero) starting at distance along the spline.
		/// </summary>
		private struct Arc
		{
			public Vector3 start;
			public Vector3 tangent;
			/// <summary>
			/// Unit vector from the start towards the circle's center.
			/// </summary>
			public Vector3 normal;
			public float curvature;
			public float length;
			public float distance;

			public Vector3 Position(float s)
			{
				if (curvature == 0f)
				{
					return start + tangent * s;
				}

				double angle = curvature * s;
				return start + (tangent * (float)Math.Sin(angle) + normal * (float)(1.0 - Math.Cos(angle))) / curvature;
			}

			public Vector3 Tangent(float s)
			{
				double angle = curvature * s;
				return tangent * (float)Math.Cos(angle) + normal * (float)Math.Sin(angle);
			}
		}

		/// <summary>
		/// Two arcs per segment, built when first needed after a change.
		/// </summary>
		private Arc[] arcs;
		private float totalLength;

		public override int PointsPerSegment => 4;

		public float TotalLength
		{
			get
			{
				Build();
				return totalLength;
			}
		}

		internal int ArcCount
		{
			get
			{
				Build();
				return arcs.Length;
			}
		}

		/// <summary>
		/// The point at a distance along the spline (clamped to its ends), in local space: position,
		/// rotation facing along the curve with up blended from the segment's end points, and scale.
		/// </summary>
		public SplinePoint GetDPoint(float distance)
		{
			Build();
			if (arcs.Length == 0)
			{
				return PointCount > 0 ? GetSplinePoint(0) : new SplinePoint() { rotation = Quaternion.identity };
			}

			distance = Mathf.Clamp(distance, 0f, totalLength);
			int index = ArcAt(distance);
			Arc arc = arcs[index];
			float s = Mathf.Clamp(distance - arc.distance, 0f, arc.length);

			int segment = index / 2;
			float segmentLength = arcs[segment * 2].length + arcs[segment * 2 + 1].length;
			float t = segmentLength > 0f ? Mathf.Clamp01((distance - arcs[segment * 2].distance) / segmentLength) : 0f;
			int first = segment * (PointsPerSegment - 1);
			SplinePoint from = GetSplinePoint(first);
			int last = first + PointsPerSegment - 1;
			SplinePoint to = GetSplinePoint(last < PointCount ? last : 0);
			Vector3 up = Vector3.Lerp(from.GetUp(), to.GetUp(), t);
			if (up.sqrMagnitude < 1e-6f)
			{
				up = Vector3.up;
			}

			return new SplinePoint()
			{
				position = arc.Position(s),
				rotation = Quaternion.LookRotation(arc.Tangent(s), up),
				scale = Vector3.Lerp(from.scale, to.scale, t)
			};
		}

		/// <summary>
		/// The distance along the spline of the segment point at or before the point index.
		/// </summary>
		public float GetDistanceFromIndex(int index)
		{
			Build();
			int segment = index / (PointsPerSegment - 1);
			return segment * 2 < arcs.Length ? arcs[segment * 2].distance : totalLength;
		}

		/// <summary>
		/// The index of the arc a distance falls on.
		/// </summary>
		internal int ArcAt(float distance)
		{
			Build();
			int index = 0;
			while (index < arcs.Length - 1 && arcs[index + 1].distance <= distance)
			{
				index++;
			}

			return index;
		}

		internal float ArcDistance(int index)
		{
			Build();
			return arcs[index].distance;
		}

		internal float ArcLength(int index)
		{
			Build();
			return arcs[index].length;
		}

		protected override void OnSplineChanged()
		{
			arcs = null;
		}

		private void Build()
		{
			if (arcs != null)
			{
				return;
			}

			int segments = SegmentCount;
			int step = PointsPerSegment - 1;
			bool closing = IsLooping && segments > 0;
			arcs = new Arc[(segments + (closing ? 1 : 0)) * 2];
			totalLength = 0f;
			for (int i = 0; i < segments; i++)
			{
				int first = i * step;
				AddBiarc(i * 2, Position(first), Position(first + 1), Position(first + 2), Position(first + 3));
			}

			if (closing)
			{
				// The closing segment's handles mirror the handles beside the last and first points.
				Vector3 last = Position(segments * step);
				Vector3 start = Position(0);
				AddBiarc(segments * 2, last, 2f * last - Position(segments * step - 1), 2f * start - Position(1), start);
			}
		}

		private Vector3 Position(int index)
		{
			return GetSplinePoint(index).position;
		}

		/// <summary>
		/// Adds the two arcs from p0 (leaving towards handle h1) to p3 (arriving from handle h2).
		/// </summary>
		private void AddBiarc(int index, Vector3 p0, Vector3 h1, Vector3 h2, Vector3 p3)
		{
			Vector3 v = p3 - p0;
			Vector3 t1 = Direction(h1 - p0, v);
			Vector3 t2 = Direction(p3 - h2, v);
			float l1 = (h1 - p0).magnitude;
			float l2 = (p3 - h2).magnitude;
			float ratio = l1 > 0f && l2 > 0f ? l2 / l1 : 1f;

			// The joint lies on the line from q1 = p0 + t1 * d to q2 = p3 - t2 * ratio * d, at d from q1,
			// where |q2 - q1| = (1 + ratio) * d. Squared, a d^2 + b d + c = 0 with a <= 0 < c; its
			// positive root is 2c / (-b + sqrt(b^2 - 4ac)).
			float a = 2f * ratio * (Vector3.Dot(t1, t2) - 1f);
			float b = -2f * Vector3.Dot(v, t1 + ratio * t2);
			float c = v.sqrMagnitude;
			float denominator = -b + Mathf.Sqrt(Mathf.Max(0f, b * b - 4f * a * c));

			Arc first;
			Arc second;
			if (denominator > 1e-5f)
			{
				float d = 2f * c / denominator;
				Vector3 q1 = p0 + t1 * d;
				Vector3 q2 = p3 - t2 * (ratio * d);
				first = ArcFrom(p0, t1, q1 + (q2 - q1) / (1f + ratio));
				second = ArcFrom(first.Position(first.length), (q2 - q1).normalized, p3);
			}
			else
			{
				// No biarc fits (the end lies straight beside or behind a start with the same
				// tangent): the first arc ends half way and the second carries on from its tangent.
				first = ArcFrom(p0, t1, p0 + v * 0.5f);
				second = ArcFrom(first.Position(first.length), first.Tangent(first.length), p3);
			}

			first.distance = totalLength;
			second.distance = totalLength + first.length;
			totalLength = second.distance + second.length;
			arcs[index] = first;
			arcs[index + 1] = second;
		}

		/// <summary>
		/// The arc from start, leaving along the unit tangent, to end.
		/// </summary>
		private static Arc ArcFrom(Vector3 start, Vector3 tangent, Vector3 end)
		{
			Vector3 chord = end - start;
			float along = Vector3.Dot(chord, tangent);
			Vector3 side = chord - tangent * along;
			float sideLength = side.magnitude;
			float chordLength = chord.magnitude;
			Arc arc = new Arc() { start = start, tangent = tangent };
			if (sideLength <= 1e-5f * chordLength || chordLength < 1e-6f)
			{
				arc.length = chordLength;
				if (chordLength >= 1e-6f)
				{
					arc.tangent = chord / chordLength;
				}

				return arc;
			}

			arc.normal = side / sideLength;
			arc.curvature = 2f * sideLength / (chordLength * chordLength);
			arc.length = 2f * Mathf.Atan2(sideLength, along) / arc.curvature;
			return arc;
		}

		private static Vector3 Direction(Vector3 vector, Vector3 fallback)
		{
			return vector.sqrMagnitude > 1e-12f ? vector.normalized : fallback.normalized;
		}
	}
}
