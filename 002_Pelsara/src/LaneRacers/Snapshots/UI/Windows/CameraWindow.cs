/*
 * A window that moves the camera to its configured CameraID before it shows, and runs the base
 * show only after that move. If the camera controller service is not ready, the move waits until
 * the service reaches the Ready state. Opening by swipe sets a one-shot flag that skips the camera
 * move for that single show.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Snapshots.Camera;
using Pelsara.LaneRacers.Snapshots.Gameplay.Locations.Camera;
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace Pelsara.LaneRacers.Snapshots.UI.Windows
{
	public class CameraWindow : Window
	{
		[SerializeField]
		[EnumEditorOptions(EnumDrawType.MultiDropDown)]
		protected CameraID cameraLocationID;

		[SerializeField]
		[FormerlySerializedAs("SetTamagotchiInCenterOfScreenOnShow")]
		private bool setTamagotchiInCenterOfScreenOnShow = false;

		protected ServiceReference<CameraControllerService> cameraController;

		private bool openBySwipe;

		public CameraID CameraLocationID
		{
			get {
				return cameraLocationID;
			}
		}

		protected override void ShowSelf(Action callback)
		{
			// A missing camera ID or a swipe open shows the window at once. The flag is cleared
			// here, so the next normal open moves the camera again.
			if (cameraLocationID == null || openBySwipe)
			{
				openBySwipe = false;
				base.ShowSelf(callback);
				return;
			}

			// The lambda captures the callback, so the show runs later, once the service is ready
			// and the move has finished.
			if (!cameraController.IsReady)
			{
				cameraController.WaitForInstance((reference) => {
					UpdateCameraPositionGroup();
					reference.MoveToCameraID(cameraLocationID, CameraMovementType.Room, () => base.ShowSelf(callback));
					
				}, ServiceInstanceState.Ready);
			}
			else
			{
				UpdateCameraPositionGroup();
				// base.ShowSelf runs in the move's completion callback, so the window appears
				// after the camera movement ends.
				cameraController.Reference.MoveToCameraID(cameraLocationID, CameraMovementType.Room, () => base.ShowSelf(callback));
			}
		}

		private void UpdateCameraPositionGroup()
		{
			var targetPositionGroup = cameraLocationID.CameraPositionGroup;
			if (targetPositionGroup != null) targetPositionGroup.SetCameraPosition(cameraLocationID.CameraPosition);
		}

		public void OpenBySwipe()
		{
			openBySwipe = true;
			this.Open();
		}
	}
}
