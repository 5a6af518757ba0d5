/*
 * Lets the user swipe a camera along a line of child camera positions. Initialize collects the
 * child positions, takes the direction from the first to the last as an axis, and sorts them by
 * their projection onto it. Each UpdateCamera moves along the axis by movementSpeed and decays the
 * speed. It then blends CurrentCameraPosition between the two surrounding positions, or clamps it
 * with elastic overshoot past either end. While no finger is down, the speed is steered toward a
 * snap target. SetMovementSpeed feeds swipe input, StopManualMovement chooses the snap target, and
 * the result goes to CameraControllerService unless that service is already moving.
 */
using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.TweakPanel;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Snapshots.UI.Windows;
using UnityEngine;
using System.Linq;

namespace Pelsara.LaneRacers.Snapshots.Camera.Interaction
{
	[TweakableClass("General")]
	public class CameraPositionGroup : CameraPositionComponentBase, ICameraInteractionReceiver
	{
		#region injected dependencies

		[Inject]
		private CameraControllerService cameraControllerService;

		[Inject]
		private IWindowService windowService;
 
		#endregion

		#region editor fields

		[SerializeField]
		private CameraPositionComponentBase defaultCameraPosition;
		
		[SerializeField]
		[TweakableField]
		[Tooltip("When going over the limit elasticity forces you back")]
		private float boundaryElasticityForce = 15.0f;

		[SerializeField]
		[TweakableField]
		private float maximumOvershoot = 3.0f;

		[SerializeField]
		[TweakableField]
		private float snapSmoothDuration = 0.01f;

		[SerializeField]
		[TweakableField]
		private float minimalSwipeSpeed = 5.0f;

		[SerializeField]
		[TweakableField]
		private float sensitivity = 350.0f;

		[SerializeField]
		private bool useSnapping = true;

		#endregion

		#region depdendencies

		/// <summary>
		/// True from SetMovementSpeed until StopManualMovement. While true, both snapping and the
		/// end elasticity are off.
		/// </summary>
		private bool isManualMoving;
		private CameraPosition currentCameraPosition;
		private CameraPositionComponentBase[] cameraPositions;
		/// <summary>
		/// A unit axis along which every position is compared by its dot product.
		/// </summary>
		private Vector3 orderingVectorNormalized;
		private bool isInitialized;

		#endregion

		#region state

		private float movementSpeed;
		/// <summary>
		/// The velocity state that Mathf.SmoothDamp carries between frames.
		/// </summary>
		private float snapAcceleration;
		/// <summary>
		/// A value of -1 means "snap to the nearer neighbour". Any other value is the index of an
		/// explicit snap target.
		/// </summary>
		private int snapToIndex = -1;
		/// <summary>
		/// The signed distance past the first or last position. It is recomputed on every
		/// UpdateCamera.
		/// </summary>
		private float overshoot;

		#endregion

		#region properties

		public CameraPosition CurrentCameraPosition
		{
			get
			{
				// Created lazily from DefaultCameraPosition, which must therefore be assigned
				// before the first read.
				if(currentCameraPosition == null)
				{
					currentCameraPosition = new CameraPosition(DefaultCameraPosition);
				}
				return currentCameraPosition;
			}
		}

		public CameraPositionComponentBase DefaultCameraPosition
		{
			get { return defaultCameraPosition; }
		}

		#endregion
		#region unity events

		private void Awake()
		{
			ServiceInjector.InjectInto(this);
			Initialize();
		}
 
		#endregion

		private void Initialize()
		{
			// This guard lets the interface entry points call Initialize on every invocation.
			if(isInitialized)
			{
				return;
			}
			// GetComponentsInChildren includes this object's own component, so the group is
			// filtered out. With no other positions, First() below throws.
			cameraPositions = gameObject.GetComponentsInChildren<CameraPositionComponentBase>().Where(c => c != this).ToArray();
			// The axis comes from hierarchy order before sorting. For example, a first child at
			// (0,0,0) and a last child at (10,0,0) give (1,0,0).
			orderingVectorNormalized = (cameraPositions.Last().Position - cameraPositions.First().Position).normalized;
			SortCameras();
			// The camera starts on the default position while no snap target is set.
			if(snapToIndex < 0)
			{
				ResetToDefault();
			}
			isInitialized = true;
		}


		private void SortCameras()
		{
			Array.Sort(cameraPositions, CompareCameraPosition);
		}


		private int CompareCameraPosition(CameraPositionComponentBase left, CameraPositionComponentBase right)
		{
			var leftValue = GetPositionOrderingValue(left);
			var rightValue = GetPositionOrderingValue(right);
			return leftValue.CompareTo(rightValue);
		}


		/// <summary>
		/// Returns the dot product of the position with the axis. For example, axis (1,0,0) and
		/// position (3,2,5) give 3.
		/// </summary>
		private float GetPositionOrderingValue(ICameraPosition position)
		{
			var relevantPositionInfo = position.Position;
			relevantPositionInfo.x = relevantPositionInfo.x * orderingVectorNormalized.x;
			relevantPositionInfo.y = relevantPositionInfo.y * orderingVectorNormalized.y;
			relevantPositionInfo.z = relevantPositionInfo.z * orderingVectorNormalized.z;
			var returnValue = relevantPositionInfo.x + relevantPositionInfo.y + relevantPositionInfo.z;
			return returnValue;
		}

		#region ICameraPosition

		public override float FixateFieldOfViewLerp
		{
			get { return CurrentCameraPosition.FixateFieldOfViewLerp; }
		}

		public override float FieldOfView
		{
			get { return CurrentCameraPosition.FieldOfView; }
		}

		public override Vector3 Position
		{
			get { return CurrentCameraPosition.Position; }
		}

		public override Quaternion Rotation
		{
			get
			{
				return CurrentCameraPosition.Rotation;
			}
		}

		#endregion

		#region ICameraInteractionReceiver

		void ICameraInteractionReceiver.UpdateCamera()
		{
			Initialize();
			if(cameraPositions == null)
			{
				return;
			}
			CurrentCameraPosition.Position += orderingVectorNormalized * (movementSpeed * Time.deltaTime);
			// The speed keeps 10% of its value per second whatever the frame rate, so 100 becomes
			// 10 after one second. Anything below 0.1 is then zeroed.
			movementSpeed *= Mathf.Pow(0.1f, Time.deltaTime);
			if(Mathf.Abs(movementSpeed) < 0.1f)
			{
				movementSpeed = 0;
			}
			var currentPositionOrderingValue = GetPositionOrderingValue(CurrentCameraPosition);
			// Index 0 means at or before the first position, and -1 means at or past the last. A
			// value equal to the first position's value gets index 1 and a blend of 0.
			var nextCameraPositionIndex = GetNextCameraPositionByOrderingValue(currentPositionOrderingValue);
			// Only the two end branches set overshoot, so the elastic pull acts only beyond an
			// end.
			overshoot = 0;
			switch (nextCameraPositionIndex)
			{
				case -1:
					UpdateCameraPositionAfterLastPosition(currentPositionOrderingValue);
					break;
				case 0:
					UpdateCameraPositionBeforeFirstPosition(currentPositionOrderingValue);
					break;
				default:
					UpdateCameraPosition(nextCameraPositionIndex, currentPositionOrderingValue);
					break;
			}
			UpdateSpeedToAccountForOvershoot();
			// Writes the camera only while the controller is not running its own transition.
			if(!cameraControllerService.IsMoving)
			{
				cameraControllerService.SetCameraInstantOnLocation(CurrentCameraPosition);
			}
		}


		/// <summary>
		/// Outside a drag, the speed is replaced by a pull back toward the end. For example, an
		/// overshoot of 0.5 with force 15 gives a speed of -7.5.
		/// </summary>
		private void UpdateSpeedToAccountForOvershoot()
		{
			if(!isManualMoving && Mathf.Abs(overshoot) > 0)
			{
				var elasticityForce = overshoot * boundaryElasticityForce;
				if(Mathf.Abs(elasticityForce) > 0.01f)
				{
					movementSpeed = -elasticityForce;
				}
			}
		}

		
		private void UpdateCameraPosition(int nextCameraPositionIndex, float currentPositionOrderingValue)
		{
			var lastPosition = cameraPositions[nextCameraPositionIndex - 1];
			var nextPosition = cameraPositions[nextCameraPositionIndex];

			var lastPositionOrderingValue = GetPositionOrderingValue(lastPosition);
			var nextPositionOrderingValue = GetPositionOrderingValue(nextPosition);
			// For example, a previous position at 2, a next at 6 and a current value of 3 give
			// 0.25, which blends the whole pose a quarter of the way.
			var lerp = (currentPositionOrderingValue - lastPositionOrderingValue) / (nextPositionOrderingValue - lastPositionOrderingValue);

			CurrentCameraPosition.LerpFrom(lastPosition, nextPosition, lerp);

			// Clearing snapAcceleration stops old SmoothDamp velocity from carrying into the next
			// snap.
			if(isManualMoving || !useSnapping)
			{
				snapAcceleration = 0;
				return;
			}

			// The signed distance to the target position, scaled below into a target speed.
			float distanceToTarget;
			// Picks the nearer neighbour, and a tie goes to the next one. For example, a current
			// value of 3 between 2 and 6 targets 2, giving a distance of -1.
			if(snapToIndex == -1)
			{
				var distanceToLastPosition = currentPositionOrderingValue - lastPositionOrderingValue;
				var distanceToNextPosition = nextPositionOrderingValue - currentPositionOrderingValue;
				if(distanceToLastPosition < distanceToNextPosition)
				{
					distanceToTarget = lastPositionOrderingValue - currentPositionOrderingValue;
				}
				else
				{
					distanceToTarget = nextPositionOrderingValue - currentPositionOrderingValue;
				}
			}
			else
			{
				var snapPosition = cameraPositions[snapToIndex];
				var snapPositionOrderingValue = GetPositionOrderingValue(snapPosition);
				distanceToTarget = snapPositionOrderingValue - currentPositionOrderingValue;
			}
			// The distance becomes a target speed. For example, -1 times 15 gives -15, and
			// SmoothDamp eases movementSpeed toward it over snapSmoothDuration.
			distanceToTarget *= boundaryElasticityForce;
			movementSpeed = Mathf.SmoothDamp(movementSpeed, distanceToTarget, ref snapAcceleration, snapSmoothDuration);
		}


		/// <summary>
		/// Overshoot is negative here. For example, with the first position at 0, a current value
		/// of -4 and a maximum of 3, overshoot is -3 and the speed stops. The pose is the first
		/// position moved along the axis.
		/// </summary>
		private void UpdateCameraPositionBeforeFirstPosition(float currentPositionOrderingValue)
		{
			var firstCameraPosition = cameraPositions.First();
			var firstCameraPositionOrderingValue = GetPositionOrderingValue(firstCameraPosition);
			overshoot = currentPositionOrderingValue - firstCameraPositionOrderingValue;
			if(overshoot < -maximumOvershoot)
			{
				overshoot = -maximumOvershoot;
				movementSpeed = 0;
			}
			CurrentCameraPosition.CopyFrom(firstCameraPosition);
			CurrentCameraPosition.Position += orderingVectorNormalized * overshoot;
		}


		/// <summary>
		/// Mirrors the before-first case with a positive overshoot. A value exactly at the last
		/// position gives an overshoot of 0.
		/// </summary>
		private void UpdateCameraPositionAfterLastPosition(float currentPositionOrderingValue)
		{
			var lastCameraPosition = cameraPositions.Last();
			var lastCameraPositionOrderingValue = GetPositionOrderingValue(lastCameraPosition);
			overshoot = currentPositionOrderingValue - lastCameraPositionOrderingValue;
			if(overshoot > maximumOvershoot)
			{
				overshoot = maximumOvershoot;
				movementSpeed = 0;
			}
			CurrentCameraPosition.CopyFrom(lastCameraPosition);
			CurrentCameraPosition.Position += orderingVectorNormalized * overshoot;
		}


		/// <summary>
		/// A linear scan for the first value strictly greater than orderingValue, which relies on
		/// cameraPositions being sorted.
		/// </summary>
		private int GetNextCameraPositionByOrderingValue(float orderingValue)
		{
			var nextPositionIndex = -1;
			for(var cameraPositionIndex = 0; cameraPositionIndex < cameraPositions.Length; cameraPositionIndex++)
			{
				var cameraPosition = cameraPositions[cameraPositionIndex];
				var cameraPositionOrderingValue = GetPositionOrderingValue(cameraPosition);
				if(cameraPositionOrderingValue > orderingValue)
				{
					nextPositionIndex = cameraPositionIndex;
					break;
				}
			}
			return nextPositionIndex;
		}


		void ICameraInteractionReceiver.SetMovementSpeed(float movementSpeed)
		{
            Initialize();
            isManualMoving = true;
			// Input is scaled and damped by the overshoot. For example, 0.02 times 350 gives 7,
			// and at an overshoot of 1.5 out of 3 this halves to 3.5. At full overshoot it becomes
			// 0.
			this.movementSpeed = sensitivity * movementSpeed * (1-Mathf.Abs(overshoot / maximumOvershoot));
		}


		void ICameraInteractionReceiver.StopManualMovement()
		{
		    Initialize();
            isManualMoving = false;
			// A slow release leaves the target at -1, so UpdateCameraPosition snaps to the nearer
			// neighbour.
			snapToIndex = -1;
			if(Mathf.Abs(movementSpeed) < minimalSwipeSpeed)
			{
				return;
			}
			var currentPositionOrderingValue = GetPositionOrderingValue(CurrentCameraPosition);
			var nextCameraPositionIndex = GetNextCameraPositionByOrderingValue(currentPositionOrderingValue);
			// Past either end no target is chosen, and the end elasticity returns the camera.
			if(nextCameraPositionIndex <= 0)
			{
				return;
			}
			// A negative swipe speed targets the lower neighbour and a positive one targets the
			// upper neighbour.
			if(movementSpeed < 0)
			{
				SetSnapToIndex(nextCameraPositionIndex - 1);
			}
			else
			{
				SetSnapToIndex(nextCameraPositionIndex);
			}
		}

		#endregion

		#region other

		#region API

		/// <summary>
		/// Uses a 0.01 margin and requires Initialize to have run.
		/// </summary>
		public bool IsOnDefinedCameraPosition()
		{
			for(var cameraPositionIndex = 0; cameraPositionIndex < cameraPositions.Length; cameraPositionIndex++)
			{
				var cameraPosition = cameraPositions[cameraPositionIndex];
				if(cameraPosition.EqualsCameraPosition(CurrentCameraPosition, 0.01f))
				{
					return true;
				}
			}
			return false;
		}


		public void ResetToDefault()
		{
			var camPos = DefaultCameraPosition;
			// IndexOf gives -1 when the default is not a child, which falls back to
			// nearest-neighbour snapping. Unlike SetCameraPosition, this does not push to the
			// controller.
			snapToIndex = Array.IndexOf(cameraPositions, camPos);
			CurrentCameraPosition.CopyFrom(camPos);
		}


		private void SetSnapToIndex(int newIndex)
		{
			// The target is stored before the checks, so it stays set even when a check logs an
			// error.
			snapToIndex = newIndex;
			var currentWindowId = windowService.FocussedWindow.ID;
			var cameraPosition = cameraPositions[snapToIndex];
			var cameraPositionBelongsToWindow = cameraPosition.GetComponent<CameraPositionBelongsToWindow>();
			if(cameraPositionBelongsToWindow == null)
			{
				Debug.LogError("Camera position is required to belong to a window, please add a CameraPositionBelongsToWindow component", cameraPosition);
				return;
			}
			var windowIdMovingTo = cameraPositionBelongsToWindow.WindowID;
			// Opens the target's window only if it differs from the focused window.
			if(currentWindowId != windowIdMovingTo)
			{
				var cameraWindow = windowIdMovingTo.GetWindow<CameraWindow>();
				if(cameraWindow == null)
				{
					Debug.LogError("Window '" + windowIdMovingTo + "' is not a CameraWindow");
					return;
				}
				cameraWindow.OpenBySwipe();
			}
		}


		/// <summary>
		/// Jumps straight to camPos and pushes it to the controller even while the controller is
		/// moving.
		/// </summary>
		public void SetCameraPosition(CameraPositionComponentBase camPos)
		{
			snapToIndex = Array.IndexOf(cameraPositions, camPos);
			CurrentCameraPosition.CopyFrom(camPos);
            cameraControllerService.SetCameraInstantOnLocation(CurrentCameraPosition);
        }


        #endregion
        #endregion
    }
}
