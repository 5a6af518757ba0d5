/*
 * Shows the state of one daily challenge level in one of three layouts, and claims its reward on
 * click. It waits for a new challenge with a countdown, offers a claim when the challenge is
 * complete, or shows progress. While enabled it refreshes on each TimedUpdate event from
 * TimedUpdateService and once when enabled. All data is read fresh from player data on each
 * refresh, so nothing is cached between updates. Unity runs Awake before OnEnable, so the services
 * are injected before the first refresh uses them.
 */
using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Lifecycle;
using Pelsara.LaneRacers.Metagame.Challenges;
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Pelsara.LaneRacers.UI.Widgets
{
    public class DailyChallengeWidget : MonoBehaviour
    {
        /// <summary>
        /// Selects which entry of the daily challenge collection this widget shows and claims.
        /// </summary>
        [SerializeField] private DailyChallengeLevel dailyChallengeLevel;
        [SerializeField] private GameObject claimState;
        [SerializeField] private GameObject statusState;
        [SerializeField] private GameObject waitingForRefreshState;

        [SerializeField] private Text claimText;
        [SerializeField] private Text descriptionText;
        [SerializeField] private Text statusText;
        [SerializeField] private Text waitingForRefreshText;

        [Inject] private BasePlayerDataService playerDataService;
        [Inject] private DailyChallengeService dailyChallengeService;
        [Inject] private TimedUpdateService timedUpdateService;

        private enum State
        {
            None,
            Status,
            Claim,
            Waiting,
        }

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
            
            // Expects a Button on the same object; GetComponent returns null otherwise and this
            // line throws.
            GetComponent<Button>().onClick.AddListener(OnButtonClick);
        }

        private void OnButtonClick()
        {
            var dailyChallengeData =
                playerDataService.PlayerData.DailyChallengesData.DailyChallengeDataCollection.Get(dailyChallengeLevel);

            // Completion is checked again at click time because the shown layout may be up to one
            // refresh old.
            if (dailyChallengeData.CurrentChallenge != null && dailyChallengeData.CurrentChallenge.IsComplete())
            {
                dailyChallengeService.ClaimReward(dailyChallengeData, dailyChallengeLevel);
            }
        }

        /// <summary>
        /// Matches the TimedUpdate handler signature; the sender is ignored.
        /// </summary>
        private void UpdateWidget(object sender)
        {
            UpdateView();
        }

        private void UpdateView()
        {
            var dailyChallengeData =
                playerDataService.PlayerData.DailyChallengesData.DailyChallengeDataCollection.Get(dailyChallengeLevel);

            // Every branch below replaces None, so exactly one of the three layout objects ends up
            // active.
            State state = State.None;
            if (dailyChallengeData.CurrentChallenge == null)
            {
                // Uses local time. Minutes and Seconds are TimeSpan components, not totals, and
                // are not padded: 4 minutes 7 seconds shows "4 : 7".
                TimeSpan expiry = dailyChallengeData.ChallengeWaitExpiry - DateTime.Now;
                waitingForRefreshText.text = $"New Challenge: {expiry.Minutes} : {expiry.Seconds}";
                state = State.Waiting;
            }
            else 
            {
                if (dailyChallengeData.CurrentChallenge.IsComplete())
                {
                    claimText.text = dailyChallengeData.CurrentChallenge.Description;
                    state = State.Claim;
                }
                else
                {
                    descriptionText.text = dailyChallengeData.CurrentChallenge.Description;
                    statusText.text = dailyChallengeData.CurrentChallenge.ChallengeProgressText();
                    state = State.Status;
                }
            }
            
            claimState.SetActive(state == State.Claim);
            statusState.SetActive(state == State.Status);
            waitingForRefreshState.SetActive(state == State.Waiting);
        }

        private void OnDisable()
        {
            timedUpdateService.TimedUpdate -= UpdateWidget;
        }

        /// <summary>
        /// Subscribes before refreshing, so no timed update is missed between the two.
        /// </summary>
        private void OnEnable()
        {
            timedUpdateService.TimedUpdate += UpdateWidget;
            
            UpdateView();
        }
    }
}
