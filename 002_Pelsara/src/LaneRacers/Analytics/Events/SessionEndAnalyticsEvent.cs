/*
 * Collects one session's wheel activity and reports it as a single event, together with a snapshot
 * of the player's state. The constructor zeroes two counters and subscribes to wheel events and to
 * application pause and quit. The counters grow until the app is paused or quit. The event then
 * submits only if more than the minimum interval has passed since the saved session-end time;
 * otherwise it stays subscribed and keeps counting.
 */
using System;
using Pelsara.Framework.Core;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI.Events;

namespace Pelsara.LaneRacers.Analytics.Events
{
    public class SessionEndAnalyticsEvent : BaseAnalyticsEvent
    {
        bool isReady;
        /// <summary>
        /// This is in seconds and is compared against the TotalSeconds of the gap since the last
        /// stored session-end submission.
        /// </summary>
        float minimumEventInterval;
        const string EVENT_ID = "SessionEventEnd";

        public SessionEndAnalyticsEvent(float minimumIntervalSessionEndEvent)
        {
            minimumEventInterval = minimumIntervalSessionEndEvent;
            globalDispatcher.Reference.Listen<UserSpunWheelEvent>(OnUserSpunWheelEvent);
            globalDispatcher.Reference.Listen<UserWatchedAdToSpinWheelEvent>(OnUserWatchedAdToSpinWheel);
            ApplicationServices.OnApplicationPauseEvent += OnApplicationPause;
            ApplicationServices.OnApplicationQuitEvent += OnApplicationQuit;
            SetParamenterValue(ParametersID.WHEEL_SPINS, 0);
            SetParamenterValue(ParametersID.ADS_RESPIN, 0);
        }

        public override string EventID
        {
            get
            {
                return EVENT_ID;
            }
        }

        public override AnalyticsProviderType TrackProviders
        {
            get
            {
                return AnalyticsProviderType.Seltalio;
            }
        }

        public override bool IsReady
        {
            get
            {
                return isReady;
            }
        }

        void OnApplicationQuit()
        {
            CheckForEventSubmission();
        }

        /// <summary>
        /// Only the pausing side counts as a session end; on resume the analytics service hands a
        /// fresh tracker to AddEventIfDontExist.
        /// </summary>
        void OnApplicationPause(bool isPaused)
        {
            if (isPaused)
            {
                CheckForEventSubmission();
            }
        }

        void CheckForEventSubmission()
        {
            // With a 10-second interval, pausing 6 seconds after the last stored submission sends
            // nothing and leaves the listeners attached. Pausing 15 seconds after stamps the time,
            // finishes and submits.
            if ((DateTime.UtcNow - playerDataService.Reference.PlayerData.SessionEndEventSubmissionTime).TotalSeconds > minimumEventInterval)
            {
                // The time is stamped and marked dirty before submitting, so any check within the
                // next interval is held back.
                playerDataService.Reference.PlayerData.SessionEndEventSubmissionTime = DateTime.UtcNow;
                playerDataService.Reference.SetDirty();
                Finish();
                Submit();
            }
        }

        void OnUserWatchedAdToSpinWheel(UserWatchedAdToSpinWheelEvent obj)
        {
            IncreaseParameterCount(ParametersID.ADS_RESPIN, 1);
        }

        void OnUserSpunWheelEvent(UserSpunWheelEvent targetUserSpunWheelEvent)
        {
            IncreaseParameterCount(ParametersID.WHEEL_SPINS, 1);
        }

        /// <summary>
        /// Every listener is unhooked first so the counters stop changing. It then snapshots
        /// character, vehicle, league position and name, and both currency totals. Setting isReady
        /// last marks the record complete.
        /// </summary>
        public void Finish()
        {
            globalDispatcher.Reference.ReleaseAll(this);
            ApplicationServices.OnApplicationPauseEvent -= OnApplicationPause;
            ApplicationServices.OnApplicationQuitEvent -= OnApplicationQuit;
            SetParamenterValue(ParametersID.CURRENT_CHARACTER, playerDataService.Reference.PlayerData.SelectedCharacter);
            SetParamenterValue(ParametersID.CURRENT_VEHICLE, playerDataService.Reference.PlayerData.CurrentSelectedVehicle);
            SetParamenterValue(ParametersID.CUR_LEAGUE_POSITION , competitionService.Reference.PlayerCompetitor.TierPosition);
            SetParamenterValue(ParametersID.CUR_LEAGUE, playerDataService.Reference.PlayerData.CupData.GetCurrentLeagueName());
            SetParamenterValue(ParametersID.TOT_SOFT_CURRENCY, playerDataService.Reference.PlayerData.SoftCurrency.Amount);
            SetParamenterValue(ParametersID.TOT_HARD_CURRENCY, playerDataService.Reference.PlayerData.HardCurrency.Amount);
            isReady = true;
        }

        class ParametersID
        {
            public const string CURRENT_CHARACTER = "CurrentCharacter";
            public const string CURRENT_VEHICLE = "CurrentVehicle";
            public const string TOT_SOFT_CURRENCY = "TotSoftCurrency";
            public const string TOT_HARD_CURRENCY = "TotHardCurrency";
            public const string CUR_LEAGUE_POSITION = "CurLeaguePosition";
            public const string CUR_LEAGUE = "CurLeague";
            public const string WHEEL_SPINS = "WheelSpins";
            public const string ADS_RESPIN = "Ads_Respin";
        }
    }
}
