/*
 * Fans a window's load phases out to the components under it: GetLoadables lets each
 * IOnWindowGetLoadables child add its items to a shared LoadBatch, and DispatchOnLoadedEvent then
 * notifies each IOnWindowLoaded child.
 */
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.LaneRacers.Snapshots.UI.WindowManager;
using UnityEngine;

namespace Pelsara.Framework.UserInterface
{
	public static class WindowLoadingExtensions
	{
		public static void GetLoadables(this Window window, LoadBatch loadBatch)
		{
			// Passing true includes inactive children, so hidden panels still add their loadables.
			var onWindowGetLoadablesArray = window.GetComponentsInChildren<IOnWindowGetLoadables>(true);
			foreach (IOnWindowGetLoadables onWindowGetLoadables in onWindowGetLoadablesArray)
			{
				onWindowGetLoadables.OnGetLoadables(loadBatch);
			}
		}

		public static void DispatchOnLoadedEvent(this Window window)
		{
			var onWindowLoadedArray = window.GetComponentsInChildren<IOnWindowLoaded>(true);
			foreach (IOnWindowLoaded onWindowLoaded in onWindowLoadedArray)
			{
				onWindowLoaded.OnWindowLoaded();
			}
		}
	}
}
