// Stand-in for the AdColony SDK for Unity (AdColony): no network and no ad to show. Configure is
// kept, and every interstitial request fails (OnRequestInterstitialFailedWithZone), so no ad is ever
// filled, shown, expired or rewarded.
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
    /// A filled interstitial; the stand-in never makes one.
    /// </summary>
    public class InterstitialAd
    {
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
            Debug.Log("[AdColony] No ad to fill for zone '" + zoneId + "'");
            OnRequestInterstitialFailedWithZone?.Invoke(zoneId);
        }

        public static void ShowAd(InterstitialAd ad)
        {
            Debug.Log("[AdColony] No ad to show");
        }
    }
}
