/*
 * When its window is shown, opens the podium sequence window. The window service is injected in
 * Awake before any show callback uses it.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class RaceFinishedWindow : MonoBehaviour, IOnWindowShow
    {
        [Inject] private IWindowService windowService;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        public void OnWindowShow()
        {
            windowService.Open(WindowID.PodiumSequenceWindow, false);
        }
    }
}
