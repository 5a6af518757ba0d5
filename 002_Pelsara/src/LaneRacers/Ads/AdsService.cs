/*
 * Sets up AdColony on Awake with the app id and rewarded zone, hooks its request, failure and
 * expiry callbacks, and asks for a first ad. The loaded ad is held in rewardedAd, and
 * IsAdAvailable reports whether one is held. ShowAd plays the held ad and attaches a one-shot
 * reward handler. It then drops the ad and schedules a new request after 20 seconds. A failed
 * request is retried after 10 seconds, and an expiring ad is replaced by a new request at once.
 */
using System;
using System.Collections.Generic;
using Pelsara.Framework.Routines;
using Pelsara.Framework.TweakPanel;
using Pelsara.LaneRacers.Utility;
using UnityEngine;

namespace Pelsara.LaneRacers.Ads
{
    [TweakableClass("General")]
    public class AdsService : MonoBehaviour
    {
        #region Nested Type: DeviceSetup

        /// <summary>
        /// App id and rewarded zone for one platform, set in the inspector.
        /// </summary>
        [Serializable]
        private struct DeviceSetup
        {
            public string AppId;
            public string RewardedZone;
        }

        #endregion

        /// <summary>
        /// Argument order of a reward callback: zone id, success flag, reward name and amount. This
        /// is the same order AdColony's reward event passes.
        /// </summary>
        public delegate void OnRewardGrantedDelegate(string zoneId, bool success, string name, int amount);

        #region Fields

        /**************************************************/
        [SerializeField]
        private DeviceSetup androidSetup;

        /**************************************************/
        [SerializeField]
        private DeviceSetup iosSetup;
        /// <summary>
        /// The ad that is loaded and ready to show. Null means none is available, and ShowAd then
        /// takes its failure path.
        /// </summary>
        private AdColony.InterstitialAd rewardedAd;

        /**************************************************/
        private Action<string, bool, string, int> pendingRewardHandler;

        #endregion

        #region Properties

        /**************************************************/
        private string RewardedZone
        {
            get { return androidSetup.RewardedZone; }
        }

        #endregion

        #region Methods

        /**************************************************/
        private void Awake()
        {
            // Test mode is off and the ad may appear in any orientation.
            AdColony.AppOptions appOptions = new AdColony.AppOptions();
            appOptions.TestModeEnabled = false;
            appOptions.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll;

            var appId = "NOT_SET";
            appId = androidSetup.AppId;

            // Configure gets only the rewarded zone. If the zone is null or whitespace, the array
            // is empty.
            List<string> zones = new List<string>();

            if (RewardedZone != null && RewardedZone.Trim().Length > 0)
            {
                zones.Add(RewardedZone);
            }

            AdColony.Ads.Configure(appId, appOptions, zones.ToArray());

            // The handlers are attached before the first request so that its result reaches
            // OnRequestInterstitial.
            AdColony.Ads.OnRequestInterstitial += OnRequestInterstitial;
            AdColony.Ads.OnRequestInterstitialFailedWithZone += OnRequestInterstitialFailed;
            AdColony.Ads.OnExpiring += OnExpiring;
            RequestAd(RewardedZone);
        }

        /**************************************************/
        public bool IsAdAvailable()
        {
            return rewardedAd != null;
        }

        /**************************************************/
        public void ShowAd(OnRewardGrantedDelegate rewardGrantedCallback, Action failedCallback)
        {
            Debug.Log("[Ads] ShowAd");

            if (IsAdAvailable())
            {
                Debug.Log("[Ads] Ad available");

                // The handler is declared as null first so the lambda can refer to itself and
                // unsubscribe.
                Action<string, bool, string, int> rewardGrantedHandler = null;

                rewardGrantedHandler = (id, success, s, amount) =>
                {
                    // The handler detaches itself on the first reward, so the caller's callback
                    // runs at most once per show.
                    AdColony.Ads.OnRewardGranted -= rewardGrantedHandler;

                    rewardGrantedCallback(id, success, s, amount);

                    Debug.Log("[Ads] Reward granted");
                };

                // Detaches the handler of an earlier show that never got a reward, so that show's
                // callback can't fire for this ad.
                if (pendingRewardHandler != null)
                {
                    AdColony.Ads.OnRewardGranted -= pendingRewardHandler;
                }

                pendingRewardHandler = rewardGrantedHandler;
                AdColony.Ads.OnRewardGranted += rewardGrantedHandler;
                // If no reward is ever granted, the handler stays subscribed until the next show
                // replaces it.
                AdColony.Ads.ShowAd(rewardedAd);

                // The shown ad is spent, so it is released and the next request waits 20 seconds
                // before a new ad is asked for.
                rewardedAd = null;
                Routine.WaitForSeconds(20, () => RequestAd(RewardedZone));
            }
            else if (failedCallback != null)
            {
                // This runs only when no ad is held and a failure callback was given. With a null
                // callback and no ad, ShowAd does nothing beyond its first log line.
                failedCallback();

                Debug.Log("[Ads] No ad ready");
            }
        }

        /**************************************************/
        private void OnRequestInterstitial(AdColony.InterstitialAd interstitialAd)
        {
            // Loaded ads for other zones are not stored, so IsAdAvailable only reflects the
            // rewarded zone.
            if (interstitialAd.ZoneId == RewardedZone)
            {
                rewardedAd = interstitialAd;
            }

            Debug.Log("[Ads] OnRequestInterstitial " + interstitialAd.ZoneId);
        }

        /**************************************************/
        private void OnRequestInterstitialFailed(string zoneId)
        {
            // Clears any held ad and asks the same zone again after 10 seconds.
            rewardedAd = null;
            Routine.WaitForSeconds(10, () => RequestAd(zoneId));

            Debug.Log("[Ads] OnRequestInterstitialFailed " + zoneId);
        }

        /**************************************************/
        private void OnExpiring(AdColony.InterstitialAd interstitialAd)
        {
            // An expiring ad can no longer be shown, so it is dropped and its zone is requested
            // again at once.
            rewardedAd = null;
            RequestAd(interstitialAd.ZoneId);

            Debug.Log("[Ads] OnExpiring " + interstitialAd.ZoneId);
        }

        /**************************************************/
        private void RequestAd(string zoneId)
        {
            // A null or empty zone falls back to RewardedZone, so a request always names a zone
            // when one is configured.
            if (string.IsNullOrEmpty(zoneId))
            {
                Debug.Log("[Ads] zoneId is empty! Using RewardedZone");
                zoneId = RewardedZone;
            }

            // Turns off the popups before and after the ad.
            AdColony.AdOptions options = new AdColony.AdOptions
            {
                ShowPostPopup = false,
                ShowPrePopup = false
            };

            AdColony.Ads.RequestInterstitialAd(zoneId, options);

            Debug.Log("[Ads] RequestAd " + zoneId);
        }

        /**************************************************/
        [TweakAction]
        public void ShowAdCheat()
        {
            // A tweak-panel action that runs the real ShowAd path with callbacks that only log.
            Debug.Log("[Ads] ShowAd Cheat");

            ShowAd((id, success, s, amount) => { Debug.Log("[Ads] Cheat reward granted"); },
                () => { Debug.Log("[Ads] Cheat ad failed"); });
        }
        #endregion
    }
}
