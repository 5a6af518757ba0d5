/*
 * Provides extension helpers that build an ICameraMovement from a movement type and push an
 * ICameraPosition's pose and field of view onto a camera. They also compare two positions within a
 * margin and reset a rotatable position. SetCameraOnThis on a plain Unity camera uses an attached
 * AspectCamera when there is one, handing it the raw field of view and blend value. Otherwise it
 * computes the blended field of view itself.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Camera
{
	#region ICameraMovement

	/// <summary>
	/// Maps a movement type to its implementation; every type other than Interpolate throws.
	/// </summary>
	public static class CameraMovementTypeExtension
	{
		public static ICameraMovement GetCameraMovement(this CameraMovementType movementType, AspectCamera aspectCamera, ICameraPosition cameraPosition)
		{
			switch(movementType)
			{
			case CameraMovementType.Interpolate:
				return new InterpolateCameraMovement(aspectCamera, cameraPosition);
			default:
				throw new System.NotImplementedException("Camera movement not implemented for: '" + movementType + "'");
			}
		}
	}

	#endregion

	#region ICameraPosition

	public static class ICameraPositionExtensions
	{
		public static void SetCameraOnThis(this ICameraPosition cameraPosition, UnityEngine.Camera camera)
		{
			var aspectCamera = camera.GetComponent<AspectCamera>();
			if(aspectCamera != null)
			{
				cameraPosition.SetCameraOnThis(aspectCamera);
				return;
			}
			camera.transform.position = cameraPosition.Position;
			camera.transform.rotation = cameraPosition.Rotation;
			// The field of view blends from FieldOfView divided by aspect (clamped to 1..179) at a
			// blend value of 0 to the raw FieldOfView at 1. For example, FieldOfView 50 at aspect
			// 2 gives 25 at blend 0 and 50 at blend 1.
			camera.fieldOfView = Mathf.Lerp(Mathf.Clamp(cameraPosition.FieldOfView / camera.aspect, 1, 179), cameraPosition.FieldOfView, cameraPosition.FixateFieldOfViewLerp);
		}


		public static void SetCameraOnThis(this ICameraPosition cameraPosition, AspectCamera camera)
		{
			camera.transform.position = cameraPosition.Position;
			camera.transform.rotation = cameraPosition.Rotation;
            camera.FieldOfView = cameraPosition.FieldOfView;
            camera.FixateFieldOfViewLerp = cameraPosition.FixateFieldOfViewLerp;
		}


		/// <summary>
		/// A null or destroyed argument makes the result false, even when both sides are null. The
		/// margin is an absolute difference for the two floats, a distance for the positions and a
		/// dot-product tolerance for the rotations.
		/// </summary>
		public static bool EqualsCameraPosition(this ICameraPosition one, ICameraPosition other, float margin = 0.001f)
		{
			if(one == null)
			{
				return false;
			}
			if(other == null)
			{
				return false;
			}
			// The cast is needed because an interface reference compares by reference, while
			// UnityEngine.Object's == also reports destroyed objects as null.
			if(one is UnityEngine.Object && (UnityEngine.Object)one == null)
			{
				return false;
			}
			if(other is UnityEngine.Object && (UnityEngine.Object)other == null)
			{
				return false;
			}
			if(Mathf.Abs(one.FixateFieldOfViewLerp - other.FixateFieldOfViewLerp) > margin)
			{
				return false;
			}
			if(Mathf.Abs(one.FieldOfView - other.FieldOfView) > margin)
			{
				return false;
			}
			if((one.Position - other.Position).sqrMagnitude > margin * margin)
			{
				return false;
			}
			// Abs of the dot treats q and -q as the same rotation. With the default margin, the
			// dot must be at least 0.999.
			if(Mathf.Abs(Quaternion.Dot(one.Rotation, other.Rotation)) < 1.0f - margin)
			{
				return false;
			}
			return true;
		}
	}

	#endregion

	#region IRotatableCameraPosition

	public static class IRotatableCameraPositionExtensions
	{
		public static void ResetRotation(this IRotatableCameraPosition rotatableCameraPosition)
		{
			// default(Vector3) is (0,0,0), so the position goes back to zero Euler angles.
			rotatableCameraPosition.SetRotation(default(Vector3));
		}
	}

	#endregion
}
