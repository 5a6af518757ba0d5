using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.General
{
	public static class RendererExtensions
	{
		/// <summary>
		/// Counts how many of the rect's four world corners land inside the screen rectangle as
		/// seen by the camera.
		/// </summary>
		static int CountCornersVisibleFrom (this RectTransform rectTransform, UnityEngine.Camera camera) {
			Rect screenBounds = new Rect (0f, 0f, Screen.width, Screen.height);
			Vector3[] objectCorners = new Vector3[4];
			rectTransform.GetWorldCorners(objectCorners);

			int visibleCorners = 0;
			for (var i = 0; i < objectCorners.Length; i++) {
				// Screen point z is depth and is ignored by Rect.Contains, so a corner behind the
				// camera can still count.
				Vector3 tempScreenSpaceCorner = camera.WorldToScreenPoint (objectCorners [i]); //Transform world space position of corner to screen space
				if (screenBounds.Contains (tempScreenSpaceCorner)) { //If the corner is inside the screen
					visibleCorners++;
				}
			}
			return visibleCorners;
		}

		public static bool IsFullyVisibleFrom (this RectTransform rectTransform, UnityEngine.Camera camera) {
			return CountCornersVisibleFrom (rectTransform, camera) == 4; //True if all 4 corners are visible
		}

		public static bool IsVisibleFrom(this RectTransform rectTransform, UnityEngine.Camera camera)
		{
			// One corner inside the screen counts as visible; a rect larger than the screen with
			// all corners outside counts as not visible.
			return CountCornersVisibleFrom(rectTransform, camera) > 0; //True if 1 or more corners are visible
		}
	}
}
