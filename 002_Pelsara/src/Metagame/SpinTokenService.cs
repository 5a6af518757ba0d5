/*
 * Refills spin tokens over time, up to TOKEN_MAX_AMOUNT, and exposes countdowns for display.
 * Checking runs only while the menu window is shown: showing it runs one check at once and
 * subscribes to PreTimedUpdate, and hiding it unsubscribes. Each check works out elapsed time from
 * the stored last-allocation ticks. Once a full interval has passed, it adds one token per whole
 * interval, caps the total at the maximum and resets the timestamp to now.
 */
using System;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Lifecycle;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Pelsara.Metagame
{
    public class SpinTokenService : MonoBehaviour
    {
        /// <summary>
        /// The cap returned by MaxTokens and used by the countdown and MaxedOut checks.
        /// </summary>
        public static int TOKEN_MAX_AMOUNT = 5;

        [Inject]
        private IEventTracker globalDispatcher;
        [Inject]
        private BasePlayerDataService playerDataService;
        [Inject]
        private TimedUpdateService timedUpdateService;
        [Inject]
        private IWindowService windowService;

        /// <summary>
        /// Minutes per token, set in the inspector; every interval calculation divides by or
        /// multiplies with it.
        /// </summary>
        [SerializeField]
        private int tokenIncreaseTimeoutMinutes;

        private bool initialized;

        public int TokenIncreaseTimeoutMinutes { get { return tokenIncreaseTimeoutMinutes; } }

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        /// <summary>
        /// The window handlers are hooked in Start, after Awake has injected windowService.
        /// </summary>
        private void Start()
        {
            IWindow menuWindow = windowService.GetWindow(WindowID.MenuWindow);
            menuWindow.OnShowEvent += OnShowMenuWindow;
            menuWindow.OnHideEvent += OnHideMenuWindow;
        }

        private void OnShowMenuWindow(IWindow obj)
        {
            EnableUpdateLoop();
        }

        private void OnHideMenuWindow(IWindow obj)
        {
            DisableUpdateLoop();
        }

        /// <summary>
        /// One check runs at once so that tokens earned while the menu was hidden appear on show,
        /// before the next timed tick.
        /// </summary>
        private void EnableUpdateLoop()
        {
            CheckForTokenTimeout(null);
            timedUpdateService.PreTimedUpdate += CheckForTokenTimeout;
        }

        private void DisableUpdateLoop()
        {
            timedUpdateService.PreTimedUpdate -= CheckForTokenTimeout;
        }

        /// <summary>
        /// Nothing changes until a full interval has passed. Example: with a 30 minute timeout and
        /// 75 minutes elapsed, 75 / 30 gives 2 tokens. The timestamp is then set to now, so the
        /// extra 15 minutes do not count toward the next token.
        /// </summary>
        private void CheckForTokenTimeout(object sender)
        {
            var tokens = playerDataService.PlayerData.SpinTokens;

            if (TimeSpanRemainingUntilNextIncrease == TimeSpan.Zero)
            {
                TimeSpan timeSpanSinceLastIncrease = TimeSpanSinceLastIncrease;
                int token_increase_count = (int) (timeSpanSinceLastIncrease.TotalMinutes/tokenIncreaseTimeoutMinutes);

                int currentTokenCount = tokens.Amount;

                int newTokenCount = currentTokenCount + token_increase_count;
                // Ticks from DateTime.Now are stored here and read back by
                // TimeSpanSinceLastIncrease through new DateTime(ticks). The timestamp is reset
                // even when the count is already capped.
                playerDataService.PlayerData.LastTokenAllocatedDateTimeMillis = DateTime.Now.Ticks;

                if (newTokenCount > MaxTokens)
                {
                    newTokenCount = MaxTokens;
                }
                if (newTokenCount != currentTokenCount)
                {
                    tokens.SetAmount(newTokenCount);
                }
            }
        }

        public int MaxTokens
        {
            get { return TOKEN_MAX_AMOUNT; }
        }

        /// <summary>
        /// Gives zero when the player data service has not been injected yet.
        /// </summary>
        public TimeSpan TimeSpanSinceLastIncrease
        {
            get
            {
                if (playerDataService == null)
                {
                    return TimeSpan.Zero;
                }

                var previousTokenIncreaseTime = new DateTime(playerDataService.PlayerData.LastTokenAllocatedDateTimeMillis);
                return DateTime.Now - previousTokenIncreaseTime;
            }
        }

        /// <summary>
        /// One interval minus the elapsed time, clamped at zero: with a 30 minute timeout and 12
        /// minutes elapsed, 18 minutes remain.
        /// </summary>
        public TimeSpan TimeSpanRemainingUntilNextIncrease
        {
            get
            {
                TimeSpan timeSpanSinceLastIncrease = TimeSpanSinceLastIncrease;
                TimeSpan timeSpanNextIncrease = new TimeSpan(0, tokenIncreaseTimeoutMinutes, 0);
                TimeSpan timeSpanRemaining = timeSpanNextIncrease - timeSpanSinceLastIncrease;
                if (timeSpanRemaining.Ticks < 0)
                {
                    timeSpanRemaining = TimeSpan.Zero;
                }
                return timeSpanRemaining;
            }
        }

        /// <summary>
        /// The time to the next token plus full intervals for each token after it. Example: with 2
        /// of 5 tokens, a 30 minute timeout and 10 minutes to the next token, (5 - 2 - 1) * 30 =
        /// 60, so the result is 70 minutes. At exactly the maximum it gives zero.
        /// </summary>
        public TimeSpan TimeSpanRemainingUntilMax
        {
            get
            {
                int currentTokens = playerDataService.PlayerData.SpinTokens.Amount;

                if (currentTokens == TOKEN_MAX_AMOUNT)
                {
                    return TimeSpan.Zero;
                }

                TimeSpan timeSpanNextIncrease = TimeSpanRemainingUntilNextIncrease;

                int minutesUntilMax = (TOKEN_MAX_AMOUNT - currentTokens - 1) * tokenIncreaseTimeoutMinutes;

                return timeSpanNextIncrease + TimeSpan.FromMinutes(minutesUntilMax);
            }
        }

        /// <summary>
        /// False while the player data service has not been injected yet, otherwise true only when
        /// the token count equals TOKEN_MAX_AMOUNT exactly.
        /// </summary>
        public bool MaxedOut
        {
            get
            {
                if (playerDataService == null)
                {
                    return false;
                }
                return playerDataService.PlayerData.SpinTokens.Amount == TOKEN_MAX_AMOUNT;
            }
        }


    }
}
