using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Splines
{
	/// <summary>
	/// A chain of segments through serialized points in local space. A segment has PointsPerSegment
	/// points: a point at each end and handles between; neighbouring segments share their end point,
	/// so n segments hold n * (PointsPerSegment - 1) + 1 points.
	/// </summary>
	public abstract class Spline : MonoBehaviour
	{
		private const float DefaultSegmentLength = 10f;

		[SerializeField]
		private List<SplinePoint> points = new List<SplinePoint>();
		[SerializeField]
		private bool isLooping;

		public abstract int PointsPerSegment { get; }
		public int PointCount => points.Count;
		public int SegmentCount => points.Count < PointsPerSegment ? 0 : (points.Count - 1) / (PointsPerSegment - 1);

		/// <summary>
		/// A looping spline closes with a segment from its last point back to its first.
		/// </summary>
		public bool IsLooping
		{
			get => isLooping;
			set
			{
				isLooping = value;
				OnSplineChanged();
			}
		}

		public SplinePoint GetSplinePoint(int index)
		{
			return points[index];
		}

		/// <summary>
		/// Sets a point; moving a segment's end point moves the handles beside it by the same offset,
		/// so the tangents there keep their direction. With updateContent the ISplineContent components
		/// of this object are rebuilt.
		/// </summary>
		public void SetSplinePoint(int index, SplinePoint point, bool updateContent)
		{
			if (GetPointType(index) == PointType.Point)
			{
				Vector3 offset = point.position - points[index].position;
				MoveHandle(index - 1, offset);
				MoveHandle(index + 1, offset);
			}

			SetSplinePointSimple(index, point);
			if (updateContent)
			{
				foreach (ISplineContent content in GetComponents<ISplineContent>())
				{
					content.UpdateContent();
				}
			}
		}

		/// <summary>
		/// Sets the point alone.
		/// </summary>
		public void SetSplinePointSimple(int index, SplinePoint point)
		{
			points[index] = point;
			OnSplineChanged();
		}

		/// <summary>
		/// Appends a straight segment of 10 units that carries on in the direction of the last points
		/// (along +z from the origin on an empty spline).
		/// </summary>
		public void AddSegment()
		{
			if (points.Count == 0)
			{
				points.Add(new SplinePoint() { rotation = Quaternion.identity, scale = Vector3.one });
			}

			SplinePoint last = points[points.Count - 1];
			Vector3 direction = points.Count > 1 ? (last.position - points[points.Count - 2].position).normalized : Vector3.forward;
			if (direction == Vector3.zero)
			{
				direction = Vector3.forward;
			}

			int steps = PointsPerSegment - 1;
			for (int i = 1; i <= steps; i++)
			{
				SplinePoint point = last;
				point.position = last.position + direction * (DefaultSegmentLength * i / steps);
				points.Add(point);
			}

			OnSplineChanged();
		}

		public void RemoveLastSegment()
		{
			if (SegmentCount > 0)
			{
				points.RemoveRange(points.Count - (PointsPerSegment - 1), PointsPerSegment - 1);
				OnSplineChanged();
			}
		}

		/// <summary>
		/// Clears the spline back to one straight segment from the origin.
		/// </summary>
		public void RemoveAll()
		{
			points.Clear();
			AddSegment();
		}

		/// <summary>
		/// Called after every change of the points or of IsLooping.
		/// </summary>
		protected virtual void OnSplineChanged()
		{
		}

		private PointType GetPointType(int index)
		{
			return index % (PointsPerSegment - 1) == 0 ? PointType.Point : PointType.Handle;
		}

		private void MoveHandle(int index, Vector3 offset)
		{
			if (index >= 0 && index < points.Count && GetPointType(index) == PointType.Handle)
			{
				SplinePoint handle = points[index];
				handle.position += offset;
				points[index] = handle;
			}
		}
	}
}
