/*
 * Camera pose contract with field of view, position and rotation, plus a separate interface for
 * setting rotation from a Vector3.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Camera
{
	public interface ICameraPosition
	{
		float FixateFieldOfViewLerp { get; }

		float FieldOfView { get; }

		Vector3 Position { get; }

		Quaternion Rotation { get; }
	}
	
	public interface IRotatableCameraPosition
	{	
		void SetRotation(Vector3 rotation);
	}
}
