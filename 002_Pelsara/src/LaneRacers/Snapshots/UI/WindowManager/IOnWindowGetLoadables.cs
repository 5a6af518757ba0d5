/*
 * Window hook that adds its loadables to a LoadBatch.
 */
using Pelsara.Framework.ResourceAssets.Loading;

namespace Pelsara.LaneRacers.Snapshots.UI.WindowManager {
	public interface IOnWindowGetLoadables
	{
		void OnGetLoadables(LoadBatch loadBatch);
	}
}
