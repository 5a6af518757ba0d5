/*
 * Keeps the three daily challenge slots in the save data filled and listening, but only while the
 * menu window is on screen. Start hooks the menu's show and hide events; showing it enables the
 * update loop and hiding it disables it. The first time the loop is enabled, challenges already
 * stored in the save data get their listeners attached. After that, and on each PreTimedUpdate
 * while subscribed, every empty slot whose wait has run out gets a freshly generated challenge.
 * ClaimReward empties a slot and starts its wait, which is how the cycle repeats.
 */
using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Metagame.Challenges;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.Tutorials;
using UnityEngine;

namespace Pelsara.LaneRacers.Lifecycle
{
    public class DailyChallengeService : MonoBehaviour
    {
        /// <summary>
        /// All five services are filled in by ServiceInjector in Awake, so they must not be used
        /// before it has run.
        /// </summary>
        [Inject] private TutorialService tutorialService;
        [Inject] private IEventTracker globalDispatcher;
        [Inject] private BasePlayerDataService playerDataService;
        [Inject] private TimedUpdateService timedUpdateService;
        [Inject] private IWindowService windowService;
        /// <summary>
        /// Set once the saved challenges have been enabled, so repeat showings of the menu do not
        /// attach their listeners again.
        /// </summary>
        private bool initialized;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        private void Start()
        {
            // Start runs after every Awake, so the injected window service is available here.
            IWindow menu = windowService.GetWindow(WindowID.MenuWindow);
            menu.OnShowEvent += OnShowMenuWindow;
            menu.OnHideEvent += OnHideMenuWindow;
        }

        private void OnShowMenuWindow(IWindow obj)
        {
            EnableUpdateLoop();
        }

        private void OnHideMenuWindow(IWindow obj)
        {
            // The update loop runs while the menu window is shown and stops when it hides.
            DisableUpdateLoop();
        }

        private void EnableUpdateLoop()
        {
            if (!initialized)
            {
                // This must come before the expiry check: challenges generated by that check are
                // enabled there, so enabling them here as well would subscribe them twice.
                InitialiseExistingChallenges();
                initialized = true;
            }

            // Runs one check straight away so an expired slot is refilled as soon as the menu
            // appears, before the next timed update.
            CheckForExpiredChallenges(null);
            // Paired with the removal in DisableUpdateLoop; each show is expected to be followed
            // by a hide before the next show.
            timedUpdateService.PreTimedUpdate += CheckForExpiredChallenges;
            timedUpdateService.TriggerUpdate();
        }

        private void DisableUpdateLoop()
        {
            timedUpdateService.PreTimedUpdate -= CheckForExpiredChallenges;
        }

        private void InitialiseExistingChallenges()
        {
            DailyChallengesData dailyChallengesData = playerDataService.PlayerData.DailyChallengesData;
            // Visits every level in the DailyChallengeLevel list, not only the three slots, though
            // Get returns null for any level other than Easy, Medium or Hard.
            for (int i = 0; i < Enum<DailyChallengeLevel>.Values.Count; i++)
            {
                DailyChallengeLevel dailyChallengeLevel = Enum<DailyChallengeLevel>.Values[i];

                DailyChallengeData challenge = dailyChallengesData.DailyChallengeDataCollection.Get(dailyChallengeLevel);
                // An empty slot is waiting out its expiry and has nothing to listen for.
                if (challenge.CurrentChallenge != null)
                {
                    challenge.CurrentChallenge.EnableChallenge();
                }
            }
        }

        private void CheckForExpiredChallenges(object sender)
        {
            DailyChallengesData dailyChallengesData = playerDataService.PlayerData.DailyChallengesData;
            for (int i = 0; i < Enum<DailyChallengeLevel>.Values.Count; i++)
            {
                DailyChallengeLevel dailyChallengeLevel = Enum<DailyChallengeLevel>.Values[i];

                DailyChallengeData challenge = dailyChallengesData.DailyChallengeDataCollection.Get(dailyChallengeLevel);
                // A slot is refilled only when it is empty and local time has passed its expiry. A
                // never-used slot holds the earliest DateTime value, so on first launch every slot
                // is filled at once.
                if (challenge.CurrentChallenge == null && DateTime.Now > challenge.ChallengeWaitExpiry)
                {
                    // The new challenge is enabled before it is stored. The save data is not
                    // marked dirty here.
                    DailyChallenge nextChallenge = dailyChallengeLevel.GenerateNextChallenge();
                    nextChallenge.EnableChallenge();
                    challenge.CurrentChallenge = nextChallenge;
                }
            }
        }

        /// <summary>
        /// Expects the slot to hold a challenge, since CurrentChallenge is disabled without a null
        /// check. Example: with MinutesForWaitExpiration 30 and a claim at 14:00, the slot stays
        /// empty until the first check after 14:30.
        /// </summary>
        public void ClaimReward(DailyChallengeData challenge, DailyChallengeLevel dailyChallengeLevel)
        {
            challenge.ChallengeWaitExpiry = DateTime.Now.AddMinutes(dailyChallengeLevel.MinutesForWaitExpiration);
            challenge.CurrentChallenge.DisableChallenge();
            challenge.CurrentChallenge = null;
            // The slot change must reach the saved player data, so it is flagged for saving here.
            playerDataService.SetDirty();
            // Asks for a timed update so the countdown for this slot is picked up without waiting
            // for the next scheduled tick.
            timedUpdateService.TriggerUpdate();
        }
    }
}
