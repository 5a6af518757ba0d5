/*
 * Runs the seasonal cup metagame. It picks the cup whose start and end dates include the current
 * time, builds that cup's tiers of challenges into the player's save data, and moves the player
 * through them one challenge at a time. Race start, finish and quit transitions from the game
 * state machine reach the current challenge only while the cup has one, the onboarding races are
 * done and that challenge is unlocked. Changes to the collected flag currency can also activate
 * it. Claiming a finished challenge's rewards advances to the next challenge, then to the next
 * tier, until no challenge is left and the cup is marked completed.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.ScriptExecutionOrder;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame.Challenges;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.Tutorials;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Cups
{
    [ExecutionOrder(-1)]
    public class CupsService : MonoBehaviour
    {
        /// <summary>
        /// Filled by the ServiceInjector.InjectInto call at the top of Awake.
        /// </summary>
        [Inject] private IEventTracker globalDispatcher;
        [Inject] private BasePlayerDataService playerDataService;
        [Inject] private GameStateMachine stateMachine;
        [Inject] private RaceController raceController;
        [Inject] private TutorialService tutorialService;

        [Header("Cups Config")]
        [SerializeField] private int firstPlaceFlagCount;
        [SerializeField] private int secondPlaceFlagCount;
        [SerializeField] private int thirdPlaceFlagCount;
        [SerializeField] private GameObject chestPrefab;

        public GameObject ChestPrefab => chestPrefab;

        /// <summary>
        /// Comes from the saved cup data. GoToNextChallenge treats null here as the end of a tier
        /// or of the whole cup, and CupCompleted relies on the same null.
        /// </summary>
        private Challenge ActiveChallenge => playerDataService.PlayerData.CupData.ActiveChallenge;
        /// <summary>
        /// Cached by OnRaceStart and read by OnRaceEnded and OnRaceQuit, so those two do nothing
        /// until a race start has found the onboarding races done.
        /// </summary>
        private bool tutorialCompleted = false;
        public bool CupCompleted => ActiveChallenge == null;
        /// <summary>
        /// Set by LoadExistingCup or CreateNewCup. It is null for a locked cup saved without a
        /// config, or when CreateNewCup finds no cup for the current date.
        /// </summary>
        private ICupConfig activeCup;

        /// <summary>
        /// True while a cup is running and its current challenge has not been unlocked yet.
        /// </summary>
        public bool IsCollectingPointsForCup =>
            HasActiveCup() && playerDataService.PlayerData.CupData.ActiveChallenge != null && !playerDataService.PlayerData.CupData.ActiveChallenge.IsUnlocked();

        /// <summary>
        /// A cup counts only with a loaded config, saved cup data and a state other than Locked, so
        /// a cup written by CreateLockedCup never counts.
        /// </summary>
        public bool HasActiveCup() => activeCup != null && playerDataService.PlayerData.CupData != null && playerDataService.PlayerData.CupData.State != CupStates.Locked;
        /// <summary>
        /// Compares local time with the saved end date; the exact end moment still counts as not
        /// over.
        /// </summary>
        public bool IsActiveCupOver()
            => DateTime.Now > playerDataService.PlayerData.CupData.EndDate;

        private void Awake()
        {
            // Injection must come first, because every step below reads the injected services.
            ServiceInjector.InjectInto(this);

            // Loading first replaces a missing cup with a locked one, so SubscribeFlagsCollected
            // then hooks whichever CupData is now in the save.
            LoadExistingCup();
            SubscribeFlagsCollected();
            stateMachine.GetTransition<StartRaceTransition>().OnStartTransitionEvent += OnRaceStart;
            stateMachine.GetTransition<FinishedRaceTransition>().OnStartTransitionEvent += OnRaceEnded;
            stateMachine.GetTransition<QuitRaceTransition>().OnStartTransitionEvent += OnRaceQuit;
            globalDispatcher.Listen<PlayerDataLoadedEvent>(OnPlayerDataLoaded);
        }

        private void OnPlayerDataLoaded(PlayerDataLoadedEvent data)
        {
            LoadExistingCup();
            SubscribeFlagsCollected();
        }

        private void OnDestroy()
        {
            globalDispatcher.Release<PlayerDataLoadedEvent>(this);
            stateMachine.GetTransition<StartRaceTransition>().OnStartTransitionEvent -= OnRaceStart;
            stateMachine.GetTransition<FinishedRaceTransition>().OnStartTransitionEvent -= OnRaceEnded;
            stateMachine.GetTransition<QuitRaceTransition>().OnStartTransitionEvent -= OnRaceQuit;

            UnsubscribeFlagsCollected();
        }

        private void SubscribeFlagsCollected()
        {
            if (playerDataService.PlayerData.CupData == null)
            {
                return;
            }

            // Removing before adding keeps a single handler when this runs again on the same
            // CupData, as it does in both Awake and the player-data reload handler.
            playerDataService.PlayerData.CupData.FlagsCollected.OnCurrencyChanged -= OnCurrencyChanged;
            playerDataService.PlayerData.CupData.FlagsCollected.OnCurrencyChanged += OnCurrencyChanged;
        }

        private void UnsubscribeFlagsCollected()
        {
            if (playerDataService.PlayerData.CupData == null)
            {
                return;
            }

            playerDataService.PlayerData.CupData.FlagsCollected.OnCurrencyChanged -= OnCurrencyChanged;
        }

        private void LoadExistingCup()
        {
            // With no saved cup, a locked cup is written to the save and activeCup is left as it
            // was.
            CupData cupData = playerDataService.PlayerData.CupData;
            if (cupData == null)
            {
                CreateLockedCup();
                return;
            }

            activeCup = cupData.Config;
        }

        public void DispatchCupEndedEvent() => globalDispatcher.Dispatch(this, new CupFinishedEvent(activeCup));

        public void CreateNewCup()
        {
            // Detaches from the old CupData's flag currency before the save's CupData is replaced;
            // otherwise the old object would keep calling OnCurrencyChanged.
            UnsubscribeFlagsCollected();

            // Takes the first sheet entry whose date range includes now, with both ends inclusive.
            // When ranges overlap, the entry that comes first in the sheet wins.
            activeCup = CupsSheet.Instance.FirstOrDefault(cup => DateInBetween(DateTime.Now, cup.StartDate, cup.EndDate));
            // On no match the save keeps its previous CupData and no event is sent, but activeCup
            // has been set to null.
            if (activeCup == null)
            {
                Debug.LogError("[CupsService.CreateNewCup] No active cup found!");
                return;
            }

            playerDataService.PlayerData.CupData = new CupData
            {
                Config = activeCup,
                State = CupStates.InProgress
            };

            // Hooks the new CupData's currency, fills its tier list, and then marks the save dirty
            // and announces the start.
            SubscribeFlagsCollected();
            PopulateChallenges();
            playerDataService.SetDirty();

            DispatchCupStartedEvent();
        }

        /// <summary>
        /// Replaces any existing cup data with a Locked CupData that has no config. It still sends
        /// CupStartedEvent carrying the current activeCup.
        /// </summary>
        public void CreateLockedCup()
        {
            playerDataService.PlayerData.CupData = new CupData
            {
                State = CupStates.Locked
            };

            playerDataService.SetDirty();

            DispatchCupStartedEvent();
        }

        private void DispatchCupStartedEvent() => globalDispatcher.Dispatch(this, new CupStartedEvent(activeCup));

        private bool DateInBetween(DateTime value, DateTime left, DateTime right)
            => value >= left && value <= right;

        private void OnRaceStart()
        {
            // Checked first so ActiveChallenge is not null when IsUnlocked is called below.
            if (CupCompleted)
            {
                return;
            }

            // Stored for OnRaceEnded and OnRaceQuit, which reuse it instead of asking the tutorial
            // service again.
            tutorialCompleted = tutorialService.DidCompleteOnboardingRaces();         
            if (!tutorialCompleted)
            {
                return;
            }          
            if (!ActiveChallenge.IsUnlocked())
            {
                return;
            }

            ActiveChallenge.OnRaceStart();
        }

        /// <summary>
        /// Same guards as OnRaceStart, but the tutorial check reads the value cached at race start.
        /// </summary>
        private void OnRaceEnded()
        {
            if (CupCompleted)
            {
                return;
            }
            if (!tutorialCompleted)
            {
                return;
            }      
            if (!ActiveChallenge.IsUnlocked())
            {
                return;
            }

            ActiveChallenge.OnRaceEnd();
        }

        private void OnRaceQuit()
        {
            if (CupCompleted)
            {
                return;
            }
            if (!tutorialCompleted)
            {
                return;
            }       
            if (!ActiveChallenge.IsUnlocked())
            {
                return;
            }

            ActiveChallenge.OnRaceQuit();
        }

        public void GoToNextChallenge()
        {
            // Only an InProgress cup advances; Locked and Completed cups are left unchanged.
            if (playerDataService.PlayerData.CupData.State != CupStates.InProgress)
            {
                return;
            }

            // Read before the index moves, since ActiveChallenge changes with it. previousTier
            // comes from the challenge config, while newTier below comes from the saved counter.
            int previousTier = ActiveChallenge.Config.Tier;
            playerDataService.PlayerData.CupData.ChallengeIndex++;
            // A challenge at the new index means the player stays in the same tier. Nothing is
            // marked dirty on this path; ClaimUnclaimedRewards does that after calling here.
            if (ActiveChallenge != null)
            {
                return;
            }

            // Past a tier's last challenge, move to index 0 of the next tier. If that tier has no
            // challenge either, the cup becomes Completed and no TierChangedEvent is sent.
            playerDataService.PlayerData.CupData.Tier++;
            int newTier = playerDataService.PlayerData.CupData.Tier;
            playerDataService.PlayerData.CupData.ChallengeIndex = 0;
            if (ActiveChallenge == null)
            {
                playerDataService.PlayerData.CupData.State = CupStates.Completed;
                playerDataService.SetDirty();
                return;
            }

            DispatchTierChangedEvent(previousTier, newTier);
            playerDataService.SetDirty();
        }

        private void DispatchTierChangedEvent(int previousTier, int newTier)
        {
            globalDispatcher.Dispatch(this, new TierChangedEvent(previousTier, newTier));
        }

        private void PopulateChallenges()
        {
            // GroupBy keeps the order in which tiers first appear in the records instead of
            // sorting by tier number. Each group becomes one TierChallenges appended to the save.
            List<IGrouping<int, ICupChallengeConfigRecord>> configTiers = activeCup.CupConfig.Records
                .GroupBy(x => x.Tier).ToList();

            // Example: tiers of 3 and 2 records get offsets 0 and 3, so global indices run from 0
            // to 4 across the cup.
            int runningIndex = 0;
            for (int tierIndex = 0; tierIndex < configTiers.Count; tierIndex++)
            {
                IGrouping<int, ICupChallengeConfigRecord> configTier = configTiers[tierIndex];
                TierChallenges tier = new TierChallenges(configTier.Key, configTier.ToList(), runningIndex);
                playerDataService.PlayerData.CupData.TierChallenges.Add(tier);

                runningIndex += configTier.Count();
            }
        }

        /// <summary>
        /// Positions are 1-based; 0, negative values, or 4 and above return 0.
        /// </summary>
        public int GetFlagCountForFinishing(int playerFinishPosition)
        {
            switch (playerFinishPosition)
            {
                case 1:
                    return firstPlaceFlagCount;
                case 2:
                    return secondPlaceFlagCount;
                case 3:
                    return thirdPlaceFlagCount;
            }

            return 0;
        }

        /// <summary>
        /// One flag per streak step, capped at 5: a streak of 3 gives 3 and a streak of 7 gives 5.
        /// </summary>
        public int GetFlagCountForWinStreak(int streak) => Mathf.Min(streak, 5);

        /// <summary>
        /// The new amount is ignored, so any change to the flags, up or down, runs the same check.
        /// </summary>
        private void OnCurrencyChanged(int newAmount) => OnFlagsCollected();

        private void OnFlagsCollected()
        {
            if (ActiveChallenge == null)
            {
                return;
            }
            if (!ActiveChallenge.IsUnlocked() || ActiveChallenge.IsDone())
            {
                return;
            }

            ActiveChallenge.OnChallengeActivated();
        }

        /// <summary>
        /// Acts only on a current challenge that is unlocked, done and not yet claimed; anything
        /// else leaves the cup unchanged.
        /// </summary>
        public void ClaimUnclaimedRewards()
        {
            if (ActiveChallenge == null)
            {
                return;
            }
            if (!ActiveChallenge.IsUnlocked())
            {
                return;
            }
            if (!ActiveChallenge.IsDone())
            {
                return;
            }
            if (ActiveChallenge.RewardsClaimed)
            {
                return;
            }

            // Claims before advancing, while ActiveChallenge still points at the finished
            // challenge.
            ClaimRewards(ActiveChallenge);
            GoToNextChallenge();
            playerDataService.SetDirty();
        }

        /// <summary>
        /// Processes each reward in list order, then sets RewardsClaimed so ClaimUnclaimedRewards
        /// skips this challenge afterwards.
        /// </summary>
        private void ClaimRewards(Challenge challenge)
        {
            List<Reward> rewards = challenge.GetRewards();
            for (int i = 0; i < rewards.Count; i++)
            {
                Reward reward = rewards[i];
                reward.Process();
            }

            challenge.RewardsClaimed = true;
            playerDataService.SetDirty();
        }

        public List<Challenge> GetUncompletedChallenges()
        {
            // Flattens all tiers into a new list, leaving out done challenges and chest
            // challenges.
            List<Challenge> result = playerDataService.PlayerData.CupData.TierChallenges
                .SelectMany(x => x.Challenges)
                .Where(x => !x.IsDone() && !x.IsChest())
                .ToList();

            return result;
        }
    }
}
