/*
 * Shows the player's spin-token count and either a max-tokens label or a countdown to the next
 * token, refreshed on every TimedUpdate tick while the widget is enabled. Services are injected in
 * Awake, which Unity runs before OnEnable, so the first subscription already has them.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Lifecycle;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.Metagame;
using Pelsara.Localizations;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Pelsara.LaneRacers.UI.Widgets
{
    public class SpinTokensWidget : MonoBehaviour
    {
        [Inject] protected BasePlayerDataService playerDataService;
        [Inject] private IEventTracker globalDispatcher;
        [Inject] private SpinTokenService spinTokenService;
        [Inject] private TimedUpdateService timedUpdateService;

        [SerializeField] private TextMeshProUGUI statusText;
        [SerializeField] private TextMeshProUGUI timeText;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        /// <summary>
        /// Unsubscribing on disable stops refreshes while the widget is hidden.
        /// </summary>
        private void OnDisable()
        {
            RemoveListeners();
        }

        private void OnEnable()
        {
            AddListeners();
            // Refreshes immediately rather than waiting for the first tick; the sender argument is
            // not used.
            UpdateView(null);
        }

        protected void AddListeners()
        {
            timedUpdateService.TimedUpdate += UpdateView;
        }

        protected void RemoveListeners()
        {
            timedUpdateService.TimedUpdate -= UpdateView;
        }

        protected virtual void UpdateView(object sender)
        {
            statusText.text = playerDataService.PlayerData.SpinTokens.Amount.ToString();

            if(spinTokenService.MaxedOut)
            {
                timeText.text = LocalizationKeys.GeneralSpinTokenMax.Localized;
            }
            else
            {
                // Minutes and zero-padded seconds, so 2 min 5 s shows as 2:05.
                timeText.text = string.Format("{0}:{1:00}", spinTokenService.TimeSpanRemainingUntilNextIncrease.Minutes, spinTokenService.TimeSpanRemainingUntilNextIncrease.Seconds);
            }
        }
    }
}
