/*
 * Window hook with a single OnWindowLoaded callback.
 */
namespace Pelsara.LaneRacers.Snapshots.UI.WindowManager {
	public interface IOnWindowLoaded
	{
		void OnWindowLoaded();
	}
}
