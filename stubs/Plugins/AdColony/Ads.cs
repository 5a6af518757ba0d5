// Stand-in for the AdColony SDK for Unity (AdColony): no network. Each interstitial request is filled
// at once for the zone asked for (OnRequestInterstitial); showing an ad plays nothing and grants its
// zone's reward (OnRewardGranted). No ad expires.
using System;
using UnityEngine;

namespace AdColony
{
    public class AppOptions
    {
        public bool TestModeEnabled;
        public AdOrientationType AdOrientation;
    }

    public class AdOptions
    {
        public bool ShowPrePopup;
        public bool ShowPostPopup;
    }

    /// <summary>
    /// A filled interstitial of one zone.
    /// </summary>
    public class InterstitialAd
    {
        public InterstitialAd(string zoneId)
        {
            ZoneId = zoneId;
        }

        public string ZoneId { get; private set; }
    }

    /// <summary>
    /// The SDK's entry point and events.
    /// </summary>
    public static class Ads
    {
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action<string> OnRequestInterstitialFailedWithZone;
        public static event Action<InterstitialAd> OnExpiring;
        public static event Action<string, bool, string, int> OnRewardGranted;

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            Debug.Log("[AdColony] Configured app '" + appId + "' with zones: " + string.Join(", ", zoneIds));
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            Debug.Log("[AdColony] Filled an ad for zone '" + zoneId + "'");
            OnRequestInterstitial?.Invoke(new InterstitialAd(zoneId));
        }

        public static void ShowAd(InterstitialAd ad)
        {
            Debug.Log("[AdColony] Showed the ad of zone '" + ad.ZoneId + "' (nothing is played)");
            OnRewardGranted?.Invoke(ad.ZoneId, true, "Reward", 1);
        }
    }
}
