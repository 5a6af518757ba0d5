/*
 * Ties a HUD object's active state to a window: it is switched off on registration, turned on by
 * the window's show event and turned off by its hide event.
 */
using Pelsara.Framework.UserInterface;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class HudLifecycleWatcher : MonoBehaviour, IWindowEventListener
    {
        public void RegisterEvents(IWindow dispatcher)
        {
            dispatcher.OnShowEvent += OnShowHud;
            dispatcher.OnHideEvent += OnHideHud;
            // Starts inactive, so the HUD appears only after the window's first show event.
            this.transform.gameObject.SetActive(false);
        }

        public void UnregisterEvents(IWindow dispatcher)
        {
            dispatcher.OnShowEvent -= OnShowHud;
            dispatcher.OnHideEvent -= OnHideHud;
        }

        private void OnHideHud(IWindow obj)
        {
            this.transform.gameObject.SetActive(false);
        }

        private void OnShowHud(IWindow obj)
        {
            this.transform.gameObject.SetActive(true);
        }
    }
}
