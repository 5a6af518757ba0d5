/*
 * Rotates a sibling IRotatableCameraPosition around Y from swipe speed. The rotation has momentum,
 * per-second drag and an elastic pull back inside the local limits. The angle is written on every
 * update, and in the editor OnValidate previews editorRotationAngleY.
 */
using Pelsara.Framework.TweakPanel;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Camera.Interaction
{
    [RequireComponent(typeof(IRotatableCameraPosition))]
	public class CameraRotationBoundaries : MonoBehaviour, ICameraInteractionReceiver
	{
		#region editor fields

		[SerializeField]
		[Range(-180, 180)]
		private float minLocalYRotation = -20.0f;

		[SerializeField]
		[Range(-180, 180)]
		private float maxLocalYRotation = 20.0f;

		[SerializeField]
		private float maxOvershoot = 5.0f;

		[SerializeField]
		[TweakableField]
		private float sensitivity = 350.0f;

		[SerializeField]
		[Tooltip("When going over the limit elasticity forces you back")]
		private float boundaryElasticityForce = 0.05f;

		[SerializeField]
		[Range(0.0f, 1.0f)]
		[Tooltip("High drag means rotation will not keep its momentum")]
		private float rotationDrag = 0.1f;

		[SerializeField]
		[Range(-180, 180)]
		private float editorRotationAngleY = 0;

		#endregion

		#region state

		private float yRotateSpeed;
		/// <summary>
		/// Accumulated degrees, never wrapped, that are passed straight to SetRotation.
		/// </summary>
		private float yAngle;

		#endregion

		#region dependencies

		private IRotatableCameraPosition rotatableCameraPosition;

		#endregion

		#region properties

		/// <summary>
		/// The lazy lookup lets this work before Awake, for example from OnValidate in the editor.
		/// </summary>
		private IRotatableCameraPosition RotatableCameraPosition
		{
			get
			{
				if(rotatableCameraPosition == null)
				{
					rotatableCameraPosition = GetComponent<IRotatableCameraPosition>();
				}
				return rotatableCameraPosition;
			}
		}

		#endregion

		private void Awake()
		{
			rotatableCameraPosition = RotatableCameraPosition;
		}

		#region API

		void ICameraInteractionReceiver.SetMovementSpeed(float speed)
		{
			yRotateSpeed = speed * sensitivity;
		}


		void ICameraInteractionReceiver.UpdateCamera()
		{
			UpdateCameraInternal();
		}
		
		private void UpdateCameraInternal()
		{
			
			yAngle += yRotateSpeed * Time.deltaTime;
			// The speed keeps (1 - drag) of itself per second. At drag 0.1, 90% remains after one
			// second, and at drag 1 it stops at once.
			yRotateSpeed *= Mathf.Pow(1 - rotationDrag, Time.deltaTime);
			if(Mathf.Abs(yRotateSpeed) < 0.1f)
			{
				yRotateSpeed = 0;
			}
			var overshoot = 0.0f;
			if(yAngle > maxLocalYRotation)
			{
				overshoot = yAngle - maxLocalYRotation;
				// For example, with max 20 and overshoot limit 5, an angle of 27 is clamped to 25
				// and the speed stops.
				if(overshoot > maxOvershoot)
				{
					overshoot = maxOvershoot;
					yAngle = maxLocalYRotation + maxOvershoot;
					yRotateSpeed = 0;
				}
			}
			if(yAngle < minLocalYRotation)
			{
				overshoot = yAngle - minLocalYRotation;
				if(overshoot < -maxOvershoot)
				{
					overshoot = -maxOvershoot;
					yAngle = minLocalYRotation - maxOvershoot;
					yRotateSpeed = 0;
				}
			}
			var elasticityForce = overshoot * boundaryElasticityForce;
			// At the default force of 0.05, the pull starts only beyond an overshoot of 0.2
			// degrees. It replaces any input speed, including during a swipe.
			if(Mathf.Abs(elasticityForce) > 0.01f)
			{
				yRotateSpeed = -elasticityForce;
			}
			RotatableCameraPosition.SetRotation(new Vector3(0, yAngle, 0));
		}


		public void ResetRotation()
		{
			yAngle = 0;
			yRotateSpeed = 0;
			// Applies the zero angle immediately instead of waiting for the next UpdateCamera.
			UpdateCameraInternal();
		}


		private void OnValidate()
		{
			yAngle = editorRotationAngleY;
			yRotateSpeed = 0;
			// Outside play mode, the inspector angle is applied at once.
			if(!Application.isPlaying)
			{
				UpdateCameraInternal();
			}
		}


		/// <summary>
		/// Releasing needs no action here; the remaining speed decays through drag.
		/// </summary>
		public void StopManualMovement()
		{
			
		}

		#endregion
	}
}
