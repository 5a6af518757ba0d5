/*
 * Tracks one race from start to finish and reports it as a single event. The constructor snapshots
 * race context from saved player data, zeroes every counter, and subscribes to the finished-race
 * transition and the player vehicle's dispatcher. The handlers then raise the counters as gameplay
 * events arrive. When the finish transition fires, Finish unsubscribes and adds final position and
 * race length, IsReady turns true and the event submits itself. Until then IsReady is false.
 */
using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.Tutorials;
using UnityEngine;

namespace Pelsara.LaneRacers.Analytics.Events
{
    using Gameplay;
    using Gameplay.Abilities;
    using Sheets;
    public class RaceAnalyticsEvent : BaseAnalyticsEvent
    {
        [Inject]
        GameStateMachine gameStateMachine;
        [Inject]
        RaceController raceController;
        [Inject]
        TutorialService tutorialService;

        /// <summary>
        /// This UTC stamp is taken at construction and is the zero point for both the race length
        /// and the first-death time.
        /// </summary>
        DateTime raceStartTime;

        const string RACE_EVENT = "RaceEvent";
        const string NO_CUP_ID = "NO_CUP";

        /// <summary>
        /// This stays false until the finished-race transition fires; IsReady returns it.
        /// </summary>
        bool isReady;

        public RaceAnalyticsEvent()
        {
            // Injection has to come first, because the state machine and race controller are read
            // through these fields below.
            ServiceInjector.InjectInto(this);

            // Counters start at zero so each key appears in the report even if its handler never
            // fires; the handlers raise them through IncreaseParameterCount.
            SetParamenterValue(ParametersID.OVERTAKINGS, 0);
            SetParamenterValue(ParametersID.TIMES_OVERTAKEN, 0);
            SetParamenterValue(ParametersID.BOOSTS_HIT, 0);
            SetParamenterValue(ParametersID.JUMPS, 0);
            SetParamenterValue(ParametersID.PUP_HITS_ROCKET, 0);
            SetParamenterValue(ParametersID.PUP_HITS_OIL, 0);
            SetParamenterValue(ParametersID.PUP_HITS_BIG_HORN, 0);
            SetParamenterValue(ParametersID.PUP_CNT_ROCKET, 0);
            SetParamenterValue(ParametersID.PUP_CNT_OIL, 0);
            SetParamenterValue(ParametersID.PUP_CNT_BIG_HORN, 0);
            SetParamenterValue(ParametersID.CURRENCY_PICKED_UP_SOFT, 0);

            raceStartTime = DateTime.UtcNow;
            gameStateMachine.GetTransition<FinishedRaceTransition>().OnStartTransitionEvent += OnRaceEnded;
            // The race ID is the player's completed-race count at the moment this race starts.
            SetParamenterValue(ParametersID.RACE_ID, playerDataService.Reference.PlayerData.CompletedRaces);
            // When no cup config is set, the literal NO_CUP marker is written instead of a cup
            // name.
            if (playerDataService.Reference.PlayerData.CupData.Config != null)
            {
                SetParamenterValue(ParametersID.CUP_ID, playerDataService.Reference.PlayerData.CupData.Config.Name);
            }
            else
            {
                SetParamenterValue(ParametersID.CUP_ID, NO_CUP_ID);
            }

            // Level and category come from the collection entry for the selected vehicle, while
            // the ID is the selected vehicle config's Name.
            var currentVehicleData = playerDataService.Reference.PlayerData.VehicleCollection.Get(playerDataService.Reference.PlayerData.CurrentSelectedVehicle);
            SetParamenterValue(ParametersID.VEHICLE_LEVEL, currentVehicleData.VehicleLevel);
            SetParamenterValue(ParametersID.VEHICLE_ID, playerDataService.Reference.PlayerData.CurrentSelectedVehicle.Name);
            SetParamenterValue(ParametersID.VEHICLE_TYPE, currentVehicleData.Config.Category.LocalizationKey);

            // Difficulty is clamped to the range 0 to the sheet's row count minus 2. With 6 rows,
            // a stored difficulty of 9 reports 4 and -1 reports 0.
            var difficulty = Mathf.Clamp(playerDataService.Reference.PlayerData.Difficulty, 0, DifficultySheet.Instance.Count - 2);

            SetParamenterValue(ParametersID.DIFFICULTY, difficulty);



            // All gameplay listeners go on the player vehicle's own dispatcher, so only events
            // from that vehicle are counted; Finish releases them with ReleaseAll(this).
            IEventTracker playerEventTracker = raceController.PlayerVehicle.Dispatcher;
            playerEventTracker.Listen<VehicleRacePositionChangedEvent>(OnPlayerVehiclePositionChanged);
            playerEventTracker.Listen<VehicleHitTurboPadEvent>(OnPlayerVehicleHitTurboPad);
            playerEventTracker.Listen<VehicleHitRampEvent>(OnPlayerHitRamp);
            playerEventTracker.Listen<AbilityStateChangeEvent>(OnAbilityStateChanged);
            playerEventTracker.Listen<CoinPickupEvent>(OnCoinPickup);
            playerEventTracker.Listen<AbilityHitEvent>(OnPlayerHitWithAbility);
            playerEventTracker.Listen<VehicleObstacleHitEvent>(OnPlayerHitObstacle);
        }

        public override bool IsReady
        {
            get
            {
                return isReady;
            }
        }

        public override string EventID
        {
            get
            {
                return RACE_EVENT;
            }
        }

        public override AnalyticsProviderType TrackProviders
        {
            get
            {
                return AnalyticsProviderType.Seltalio;
            }
        }

        /// <summary>
        /// Finish runs first so final position and race length are set before IsReady turns true
        /// and Submit is called.
        /// </summary>
        void OnRaceEnded()
        {
            Finish();
            isReady = true;
            Submit();
        }

        void SetRaceTime()
        {
            // The length is stored as TotalSeconds, so a race of 1 minute 30.5 seconds reports
            // 90.5.
            TimeSpan span = DateTime.UtcNow - raceStartTime;
            SetParamenterValue(ParametersID.RACE_LENGTH, span.TotalSeconds);
        }

        void SetFirstDeathTime()
        {
            // A null value means no death has been recorded yet, and once one is set later calls
            // return early. Hits at 12.4 s and 30 s therefore leave 12.4.
            var deathTime = GetParameterValue(ParametersID.SECS_DEATH_1);
            if (deathTime != null)
            {
                return;
            }
            TimeSpan span = DateTime.UtcNow - raceStartTime;
            SetParamenterValue(ParametersID.SECS_DEATH_1, (float)span.TotalSeconds);
        }

        /// <summary>
        /// Obstacle hits count as deaths here and only feed the first-death time; no counter is
        /// raised for them.
        /// </summary>
        void OnPlayerHitObstacle(VehicleObstacleHitEvent targetVehicleObstacleHitEvent)
        {
            SetFirstDeathTime();
        }

        void OnPlayerHitWithAbility(AbilityHitEvent targetAbilityHitEvent)
        {
            // Only hits by Rocket, Ram and DropOilSlick are counted, into the rocket, big-horn and
            // oil hit counters. Every other ability type leaves the counters unchanged.
            switch (targetAbilityHitEvent.AbilityType)
            {
                case VehicleAbilityType.NitroBoost:
                    break;
                case VehicleAbilityType.Invincible:
                    break;
                case VehicleAbilityType.Rocket:
                    IncreaseParameterCount(ParametersID.PUP_HITS_ROCKET, 1);
                    break;
                case VehicleAbilityType.TrackBoost:
                    break;
                case VehicleAbilityType.Ram:
                    IncreaseParameterCount(ParametersID.PUP_HITS_BIG_HORN, 1);
                    break;
                case VehicleAbilityType.DropOilSlick:
                    IncreaseParameterCount(ParametersID.PUP_HITS_OIL, 1);
                    break;
                case VehicleAbilityType.Stunned:
                    break;
                case VehicleAbilityType.ObstacleEffect:
                    break;
                case VehicleAbilityType.OilslickEffect:
                    break;
                case VehicleAbilityType.Hover:
                    break;
                case VehicleAbilityType.RampBoost:
                    break;
                case VehicleAbilityType.AoeStun:
                    break;
                case VehicleAbilityType.CrashBoost:
                    break;
                default:
                    break;
            }
        }

        void OnCoinPickup(CoinPickupEvent obj)
        {
            // Adds the pickup's Amount rather than 1, so a pickup worth 5 raises the soft-currency
            // total by 5.
            IncreaseParameterCount(ParametersID.CURRENCY_PICKED_UP_SOFT, obj.Amount);
        }

        void OnAbilityStateChanged(AbilityStateChangeEvent targetAbilityStateChangeEvent)
        {
            // A pickup counts when Rocket, Ram or DropOilSlick changes to the Ready state. Changes
            // to any other state, and all other ability types, are ignored.
            switch (targetAbilityStateChangeEvent.AbilityType)
            {
                case VehicleAbilityType.NitroBoost:
                    break;
                case VehicleAbilityType.Invincible:
                    break;
                case VehicleAbilityType.Rocket:
                    if (targetAbilityStateChangeEvent.AbilityState == AbilityState.Ready)
                    {
                        IncreaseParameterCount(ParametersID.PUP_CNT_ROCKET, 1);
                    }
                    break;
                case VehicleAbilityType.TrackBoost:
                    break;
                case VehicleAbilityType.Ram:
                    if (targetAbilityStateChangeEvent.AbilityState == AbilityState.Ready)
                    {
                        IncreaseParameterCount(ParametersID.PUP_CNT_BIG_HORN, 1);
                    }
                    break;
                case VehicleAbilityType.DropOilSlick:
                    if (targetAbilityStateChangeEvent.AbilityState == AbilityState.Ready)
                    {
                        IncreaseParameterCount(ParametersID.PUP_CNT_OIL, 1);
                    }
                    break;
                case VehicleAbilityType.Stunned:
                    break;
                case VehicleAbilityType.ObstacleEffect:
                    break;
                case VehicleAbilityType.OilslickEffect:
                    break;
                case VehicleAbilityType.Hover:
                    break;
                case VehicleAbilityType.RampBoost:
                    break;
                case VehicleAbilityType.AoeStun:
                    break;
                case VehicleAbilityType.CrashBoost:
                    break;
                default:
                    break;
            }
        }

        void OnPlayerHitRamp(VehicleHitRampEvent targetVehicleHitRampEvent)
        {
            IncreaseParameterCount(ParametersID.JUMPS, 1);
        }

        void OnPlayerVehicleHitTurboPad(VehicleHitTurboPadEvent targetVehicleHitTurboPadEvent)
        {
            IncreaseParameterCount(ParametersID.BOOSTS_HIT, 1);
        }

        void OnPlayerVehiclePositionChanged(VehicleRacePositionChangedEvent targetVehicleRacePositionChangedEvent)
        {
            // A smaller position number is a better place. Moving from 3 to 2 counts one
            // overtaking, 2 to 3 counts being overtaken, and an unchanged position counts neither.
            if (targetVehicleRacePositionChangedEvent.OldPosition > targetVehicleRacePositionChangedEvent.NewPosition)
            {
                IncreaseParameterCount(ParametersID.OVERTAKINGS, 1);
            }
            else if (targetVehicleRacePositionChangedEvent.OldPosition < targetVehicleRacePositionChangedEvent.NewPosition)
            {
                IncreaseParameterCount(ParametersID.TIMES_OVERTAKEN, 1);
            }
        }

        /// <summary>
        /// Public, and also called by OnRaceEnded. It releases every listener this event added to
        /// the player vehicle's dispatcher and unhooks the finish transition, then writes final
        /// position and race length. Called early, it records the current FinishPosition and the
        /// time elapsed so far.
        /// </summary>
        public void Finish()
        {
            raceController.PlayerVehicle.Dispatcher.ReleaseAll(this);
            gameStateMachine.GetTransition<FinishedRaceTransition>().OnStartTransitionEvent -= OnRaceEnded;
            SetParamenterValue(ParametersID.FINAL_POSITION, raceController.PlayerVehicle.RaceController.FinishPosition);
            SetRaceTime();
        }

        /// <summary>
        /// These strings are the exact field names the report carries, so renaming one changes the
        /// name under which that value is reported.
        /// </summary>
        class ParametersID
        {
            public const string RACE_ID = "RaceID";
            public const string CUP_ID = "CupID";
            public const string VEHICLE_LEVEL = "VehicleLvl";
            public const string VEHICLE_ID = "VehicleID";
            public const string VEHICLE_TYPE = "VehicleType";
            public const string DIFFICULTY = "Difficulty";
            public const string FINAL_POSITION = "FinalPosition";
            public const string OVERTAKINGS = "Overtakings";
            public const string TIMES_OVERTAKEN = "TimesOvertaken";
            public const string BOOSTS_HIT = "BoostsHit";
            public const string JUMPS = "Jumps";
            public const string PUP_HITS_ROCKET = "PUpHits_Rocket";
            public const string PUP_HITS_OIL = "PUpHits_Oil";
            public const string PUP_HITS_BIG_HORN = "PUpHits_BigHorn";
            public const string PUP_CNT_ROCKET = "PUpCnt_Rocket";
            public const string PUP_CNT_OIL = "PUpCnt_Oil";
            public const string PUP_CNT_BIG_HORN = "PUpCnt_BigHorn";
            public const string CURRENCY_PICKED_UP_SOFT = "CurrencyPickedUp_Soft";
            public const string SECS_DEATH_1 = "SecsDeath1";
            public const string RACE_LENGTH = "RaceLength";
        }
    }
}
