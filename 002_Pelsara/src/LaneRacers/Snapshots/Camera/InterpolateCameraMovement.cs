/*
 * A fixed one-second camera transition. It captures the AspectCamera's current state as the start
 * and the target position as the end, then blends all four values for each progression value
 * passed to Update.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Camera
{
	public class InterpolateCameraMovement : ICameraMovement
	{
		private readonly Vector3 startPosition;
		private readonly Quaternion startRotation;
		private readonly float startFoV;
		private readonly float startModeBlendValue;
		private readonly Vector3 endPosition;
		private readonly Quaternion endRotation;
		private readonly float endFoV;
		private readonly float endModeBlendValue;
		private readonly AspectCamera aspectCamera;

		/// <summary>
		/// Both ends are snapshots taken here, so later changes to either the camera or
		/// cameraPosition are not followed.
		/// </summary>
		public InterpolateCameraMovement(AspectCamera aspectCamera, ICameraPosition cameraPosition)
		{
			this.aspectCamera = aspectCamera;
			startPosition = aspectCamera.transform.position;
			startRotation = aspectCamera.transform.rotation;
			startFoV = aspectCamera.FieldOfView;
			startModeBlendValue = aspectCamera.FixateFieldOfViewLerp;
			endPosition = cameraPosition.Position;
			endRotation = cameraPosition.Rotation;
			endFoV = cameraPosition.FieldOfView;
			endModeBlendValue = cameraPosition.FixateFieldOfViewLerp;
		}
		
		public float Duration
		{
			get { return 1.0f; }
		}
		
		AnimationCurve ICameraMovement.AnimationCurve
		{
			get
			{
				// Returns a new ease-in-out curve from (0,0) to (1,1) on every read.
				return AnimationCurve.EaseInOut(0, 0, 1, 1);
			}
		}
		
		bool ICameraMovement.WaitForCompletion
		{
			get { return true; }
		}
		
		void ICameraMovement.Update(float progression)
		{
			aspectCamera.transform.position = Vector3.Lerp(startPosition, endPosition, progression);
			// Rotation uses Slerp, while the other values use Lerp. Both clamp progression to
			// 0..1.
			aspectCamera.transform.rotation = Quaternion.Slerp(startRotation, endRotation, progression);
			aspectCamera.FieldOfView = Mathf.Lerp(startFoV, endFoV, progression);
			aspectCamera.FixateFieldOfViewLerp = Mathf.Lerp(startModeBlendValue, endModeBlendValue, progression);
		}
	}
}
