using System;
using UnityEngine;

namespace Pelsara.Splines
{
	/// <summary>
	/// A point or handle of a spline, in the spline's local space. The rotation's up axis is the up
	/// direction at a point (a zero rotation counts as up = +y); scale is carried along for content.
	/// </summary>
	[Serializable]
	public struct SplinePoint
	{
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 scale;

		public Vector3 GetBack()
		{
			return rotation * Vector3.back;
		}

		public Vector3 GetUp()
		{
			return rotation * Vector3.up;
		}
	}
}
