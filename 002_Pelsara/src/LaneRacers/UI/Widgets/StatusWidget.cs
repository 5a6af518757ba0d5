/*
 * Base for widgets that show one piece of player data as text, where subclasses supply the text
 * and subscribe to the data they display. Subscriptions last only while the widget is enabled. A
 * lifetime listener for player-data invalidation rebinds them when the data objects are swapped.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Pelsara.LaneRacers.UI.Widgets
{
    public abstract class StatusWidget : MonoBehaviour
    {
        [Inject] protected BasePlayerDataService playerDataService;
        [Inject] protected PlayerLevelService playerLevelService;
        [Inject] private IEventTracker globalDispatcher;
        [SerializeField] protected TextMeshProUGUI statusText;


        private void Awake()
        {
            // Unity runs Awake before OnEnable, so services are injected before the first
            // AddListeners call.
            ServiceInjector.InjectInto(this);
            globalDispatcher.Listen<PlayerDataStructureInvalidatedEvent>(OnPlayerDataStructureInvalidated);
        }

        private void OnDestroy()
        {
            // The invalidation listener lasts for the widget's whole lifetime, unlike the data
            // subscriptions.
            globalDispatcher.Release<PlayerDataStructureInvalidatedEvent>(this);
        }

        /// <summary>
        /// Resubscribes when the player data structure is replaced, so the widget follows the new
        /// objects. While the widget is disabled, OnEnable subscribes to the new objects instead.
        /// </summary>
        private void OnPlayerDataStructureInvalidated(PlayerDataStructureInvalidatedEvent obj)
        {
            if (!isActiveAndEnabled)
            {
                return;
            }

            RemoveListeners();
            AddListeners();
            UpdateView();
        }

        private void OnDisable()
        {
            RemoveListeners();
        }

        private void OnEnable()
        {
            AddListeners();
            // Refreshes after subscribing so the text shows the current data at once.
            UpdateView();
        }

        protected abstract string StatusText();

        protected abstract void AddListeners();

        protected abstract void RemoveListeners();

        /// <summary>
        /// Subclasses override this to extend the refresh and call it to set the text.
        /// </summary>
        protected virtual void UpdateView()
        {
            statusText.text = StatusText();
        }
    }
}
