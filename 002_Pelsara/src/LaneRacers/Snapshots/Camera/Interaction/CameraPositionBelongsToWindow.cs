/*
 * Tags a camera position with the window it belongs to. CameraPositionGroup.SetSnapToIndex reads
 * this tag to decide which window to open when a snap crosses into another window.
 */
using Pelsara.Framework.UserInterface;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.Camera.Interaction
{
	[RequireComponent(typeof(CameraPositionComponentBase))]
	public class CameraPositionBelongsToWindow : MonoBehaviour
	{
		#region editor fields

		[SerializeField]
		[WindowIDEditorOptions(CanShowAsReference = false)]
		private WindowID windowID;
 
		#endregion

		#region properties
		public WindowID WindowID
		{
			get
			{
				return windowID;
			}
		}

		#endregion
	}
}
