/*
 * Base for window widgets that track the player's current vehicle. When the window initializes it,
 * the widget injects services, listens for vehicle-init events, and hooks the window's
 * shown/hidden events and the reset transition. Each new vehicle replaces the old one: this
 * widget's subscriptions on the old vehicle's dispatcher are released first, and subclasses
 * subscribe through NewVehicleSet.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.StateMachine.Game;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Widgets
{
    public abstract class PlayerVehicleWidget : MonoBehaviour, IOnWindowInitialized
    {
        private Window window;

        [Inject] private IEventTracker eventTracker;
        [Inject] private GameStateMachine gameStateMachine;
        protected Vehicle currentVehicle;

        private void OnResetEvent()
        {
            currentVehicle.Dispatcher.ReleaseAll(this);
        }

        public virtual void OnWindowInitialized(Window window)
        {
            // Injection happens here rather than in Awake, so the injected fields stay null until
            // the window calls this method.
            ServiceInjector.InjectInto(this);
            eventTracker.Listen<PlayerVehicleInitEvent>(OnVehicleInitialized);
            window.OnHiddenEvent += WindowOnOnHiddenEvent;
            window.OnShownEvent += WindowOnOnShownEvent;
            // Stored so that OnDestroy can unsubscribe from this window.
            this.window = window;
            gameStateMachine.GetTransition<ResetTransition>().OnStartTransitionEvent += OnResetEvent;
        }

        private void OnDestroy()
        {
            // Each null check covers a widget destroyed before OnWindowInitialized ran.
            if (window != null)
            {
                window.OnShownEvent -= WindowOnOnShownEvent;
                window.OnHiddenEvent -= WindowOnOnHiddenEvent;
            }

            if (eventTracker != null)
            {
                eventTracker.ReleaseAll(this);
            }

            if (gameStateMachine != null)
            {
                gameStateMachine.GetTransition<ResetTransition>().OnStartTransitionEvent -= OnResetEvent;
            }
        }

        private void OnVehicleInitialized(PlayerVehicleInitEvent data)
        {
            if (currentVehicle != null)
            {
                // Releases listeners this widget registered on the previous vehicle before the
                // subclass subscribes to the new one.
                currentVehicle.Dispatcher.ReleaseAll(this);
            }

            currentVehicle = data.vehicle;
            NewVehicleSet(currentVehicle);
        }

        protected abstract void NewVehicleSet(Vehicle vehicle);

        protected abstract void WindowOnOnShownEvent(IWindow obj);

        protected virtual void WindowOnOnHiddenEvent(IWindow window)
        {
        }
    }
}
