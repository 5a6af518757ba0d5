/*
 * When the tutorial trigger fires, broadcasts a DisplayNitroEvent on the global event tracker.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Events;

namespace Pelsara.LaneRacers.Tutorials
{
    public class TutorialDisplayNitroBar : TutorialTrigger
    {
        [Inject]
        private EventTracking.IEventTracker globalDispatcher;

        protected override void OnTrigger()
        {
            globalDispatcher.Dispatch(this, new DisplayNitroEvent());
        }
    }
}
