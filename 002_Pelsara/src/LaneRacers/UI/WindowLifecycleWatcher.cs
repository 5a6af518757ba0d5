/*
 * Connects the window event listener components on its GameObject to the window with the
 * configured id. Awake injects services and collects every IWindowEventListener on the object.
 * Start looks the window up through the window service and registers each listener with it.
 * OnDestroy unregisters them again, but only if a window was found.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    [RequireComponent(typeof(IWindowEventListener))]
    public class WindowLifecycleWatcher : MonoBehaviour
    {
        [SerializeField] private WindowID windowId;
        [Inject] private IWindowService windowService;
        private IWindowEventListener[] eventListeners;
        private IWindow window;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
            // Collects every listener on this GameObject, so several components can share one
            // watcher.
            this.eventListeners = this.GetComponents<IWindowEventListener>();
        }

        private void Start()
        {
            // If no window matches the id, no listener is registered, and OnDestroy then has
            // nothing to undo.
            this.window = this.windowService.GetWindow(this.windowId);

            if (null != this.window)
            {
                this.RegisterListeners();
            }
        }

        private void OnDestroy()
        {
            if (null != this.window)
            {
                this.UnregisterListeners();
            }
        }

        private void RegisterListeners()
        {
            for (int i = 0; i < this.eventListeners.Length; i++)
            {
                this.eventListeners[i].RegisterEvents(window);
            }
        }

        private void UnregisterListeners()
        {
            for (int i = 0; i < this.eventListeners.Length; i++)
            {
                this.eventListeners[i].UnregisterEvents(window);
            }
        }
    }
}
