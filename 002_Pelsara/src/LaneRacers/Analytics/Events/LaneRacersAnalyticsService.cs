/*
 * Turns game, UI and application notifications into analytics events. After injection it checks
 * whether daily reports are due, then subscribes to the race-start transition, global events,
 * window, tutorial and pause notifications, and each handler queues an event via AddEvent.
 * Time-gated events compare against timestamps kept in saved player data, which are restamped and
 * marked dirty whenever such an event is queued. The race and session-end trackers are created
 * here, but they gather their own data and submit themselves later.
 */
using System;
using Pelsara.Framework.Core;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.Database.Leagues;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Shop;
using static Pelsara.LaneRacers.Shop.ShopEvents;
using Pelsara.LaneRacers.UI.Events;
namespace Pelsara.LaneRacers.Analytics.Events
{
    public class LaneRacersAnalyticsService : AnalyticsService
    {

        [Inject]
        LaneRacers.StateMachine.Game.GameStateMachine gameStateMachine;
        [Inject]
        BasePlayerDataService playerDataService;
        [Inject]
        RaceController raceController;
        [Inject]
        Tutorials.TutorialService tutorialService;
        [Inject]
        IEventTracker globalDispatcher;
        [Inject]
        IWindowService windowService;
        [Inject]
        CompetitionService competitionService;


        /// <summary>
        /// Both values are seconds and are compared against the TotalSeconds of the gap since the
        /// matching stored submission time.
        /// </summary>
        const float MINIMUM_INTERVAL_SESSION_START_EVENT = 10;
        const float MINIMUM_INTERVAL_SESSION_END_EVENT = 10;
        protected override void Initialize()
        {
            base.Initialize();
            // CheckForDailyEvents reads playerDataService, so injection has to come before it.
            ServiceInjector.InjectInto(this);
            CheckForDailyEvents();
        }
        protected override void SubscribeToEvents()
        {
            gameStateMachine.GetTransition<LaneRacers.StateMachine.Game.StartRaceTransition>().OnStartTransitionEvent += OnRaceStarted;
            globalDispatcher.Listen<UserCollectedRewardFromWheelEvent>(OnUserCollectedRewardFromWheel);
            globalDispatcher.Listen<CupFinishedEvent>(OnCupFinishedEvent);
            globalDispatcher.Listen<OnIAPPurchaseSuccessfullEvent>(OnIAPPurchaseSuccessfulll);
            globalDispatcher.Listen<OnPurchaseSuccessEvent>(OnPurchaseSuccessfulll);
            globalDispatcher.Listen<TierChangedEvent>(OnTierChangedEvent);
            windowService.OnShowWindowEvent += OnShowWindow;
            tutorialService.TutorialCompletedEvent += OnTutorialCompleted;
            ApplicationServices.OnApplicationPauseEvent += OnApplicationPause;
        }


        /// <summary>
        /// ReleaseAll(this) removes the five global Listen registrations in one call; the other
        /// handlers are removed one by one.
        /// </summary>
        void OnDestroy()
        {
            gameStateMachine.GetTransition<LaneRacers.StateMachine.Game.StartRaceTransition>().OnStartTransitionEvent -= OnRaceStarted;
            globalDispatcher.ReleaseAll(this);
            windowService.OnShowWindowEvent -= OnShowWindow;
            tutorialService.TutorialCompletedEvent -= OnTutorialCompleted;
            ApplicationServices.OnApplicationPauseEvent -= OnApplicationPause;
        }

        /// <summary>
        /// Daily reports are checked on both pause and resume. On resume a session-start event may
        /// be sent, and a new session-end tracker is passed to AddEventIfDontExist; that tracker
        /// submits itself on a later pause or quit.
        /// </summary>
        void OnApplicationPause(bool isPaused)
        {
            CheckForDailyEvents();
            if (!isPaused)
            {
                CheckForSessionStartEvent();
                AddEventIfDontExist(new SessionEndAnalyticsEvent(MINIMUM_INTERVAL_SESSION_END_EVENT));
            }
        }

        void CheckForSessionStartEvent()
        {
            // With the 10-second interval, resuming 4 seconds after the stored start time sends
            // nothing and keeps the old timestamp. Resuming 11 seconds after sends one event and
            // restamps the time.
            if ((DateTime.UtcNow - playerDataService.PlayerData.SessionStartEventSubmissionTime).TotalSeconds > MINIMUM_INTERVAL_SESSION_START_EVENT)
            {
                AddEvent(new SessionStartAnalyticsEvent());
                playerDataService.PlayerData.SessionStartEventSubmissionTime = DateTime.UtcNow;
                playerDataService.SetDirty();
            }
        }

        void CheckForDailyEvents()
        {
            // TimeSpan.Days counts whole 24-hour periods, not calendar days. A last submission at
            // 23:00 and a check at 22:59 the next day gives 0, so nothing is sent.
            if ((DateTime.UtcNow - playerDataService.PlayerData.LastDailyEventSubmissionTime).Days > 0)
            {
                // The stamp is written before the four events are added, so any further check
                // within the next 24 hours finds Days equal to 0.
                playerDataService.PlayerData.LastDailyEventSubmissionTime = DateTime.UtcNow;
                playerDataService.SetDirty();
                AddDailyEvents();
            }
        }

        void AddDailyEvents()
        {
            AddEvent(new CurrentlyActiveCharacterAnalyticsEvent());
            AddEvent(new CurrentlyActiveVehicleAnalyticsEvent());
            AddEvent(new DailyReportOfHardCurrencyAnalyticsEvent());
            AddEvent(new DailyReportOfSoftCurrencyAnalyticsEvent());
        }

        void OnTutorialCompleted(Tutorials.TutorialId targetTutorialId)
        {
            AddEvent(new TutorialCompletedAnalyticsEvent(targetTutorialId));
        }

        void OnTierChangedEvent(TierChangedEvent targetTierChangedEvent)
        {
            if (targetTierChangedEvent.NewTier > targetTierChangedEvent.PreviousTier)
            {
                // Only promotions report. The new tier number indexes the LeagueID values, so
                // NewTier 2 maps to the third declared league.
                AddEvent(new CompletedLeagueAnalyticsEvent(Enum<LeagueID>.Values[targetTierChangedEvent.NewTier]));
            }
        }

        void OnPurchaseSuccessfulll(OnPurchaseSuccessEvent obj)
        {
            // Items priced in real money are skipped here; only purchases in other currencies
            // produce a shop event.
            if (obj.ShopItem.RequiredCurrency == RequiredCurrency.Money)
            {
                return;
            }
            AddEvent(new ShopAnalyticsEvent(obj.ShopItem));
        }

        void OnIAPPurchaseSuccessfulll(OnIAPPurchaseSuccessfullEvent obj)
        {
            AddEvent(new IAPAnalyticsEvent(obj.ShopItem, obj.Product));
        }

        void OnCupFinishedEvent(CupFinishedEvent obj)
        {
            // The tier position comes from the competition service when the event arrives, not
            // from the event itself.
            AddEvent(new EndOfCupAnalyticsEvent(obj.CupConfig, competitionService.PlayerCompetitor.TierPosition));
            AddEvent(new CompletedCupAnalyticsEvent(obj.CupConfig));
        }

        void OnShowWindow(IWindow window)
        {
            // Windows are compared by reference against the instances the two window IDs resolve
            // to; any other window produces nothing.
            if (window == WindowID.CharacterCustomizationWindow.GetWindow())
            {
                AddEvent(new CharacterCustomizationAnalyticsEvent());
            }
            else if (window == WindowID.VehicleVisualsWindow.GetWindow())
            {
                AddEvent(new VehicleCustomizationAnalyticsEvent());
            }
        }

        void OnUserCollectedRewardFromWheel(UserCollectedRewardFromWheelEvent targetUserCollectedRewardFromWheelEvent)
        {
            AddEvent(new WheelAnalyticsEvent(targetUserCollectedRewardFromWheelEvent.Reward, targetUserCollectedRewardFromWheelEvent.RewardsWheelType));
        }

        void OnRaceStarted()
        {
            // The race event's constructor reads raceController.PlayerVehicle, so it depends on
            // the player vehicle existing when the start transition fires.
            AddEvent(new RaceAnalyticsEvent());
        }
    }
}
