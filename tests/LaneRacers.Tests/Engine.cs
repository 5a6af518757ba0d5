using System;
using System.IO;
using System.Reflection;
using Seltalio.Common.Backend;
using Xunit;

// The engine stand-in is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LaneRacers.Tests
{
    /// <summary>
    /// Gives each test a clean engine, with PlayerPrefs and saved files in a fresh folder of its own.
    /// </summary>
    public static class Engine
    {
        public static string Reset()
        {
            string folder = Path.Combine(Path.GetTempPath(), "LaneRacers.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("LANERACERS_DATA", folder);
            UnityEngine.Runner.Reset();
            ResetEventLogger();
            // No earlier test's Facebook log-in stays (it would fill in a new player's sign-up name).
            Facebook.Unity.FB.LogOut();

            // Earlier tests' services no longer hear the application's pause and quit, nor the ad plug-in's answers (the
            // events are static, and each AdsService adds its handlers in Awake and never removes them).
            Type services = typeof(Pelsara.Framework.Core.ApplicationServices);
            Type ads = typeof(AdColony.Ads);
            foreach ((Type type, string field) in new[]
            {
                (services, "onApplicationQuit"), (services, "onApplicationPause"),
                (ads, "OnRequestInterstitial"), (ads, "OnRequestInterstitialFailedWithZone"), (ads, "OnExpiring"), (ads, "OnRewardGranted")
            })
            {
                type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }

            return folder;
        }

        /// <summary>
        /// The demo library's process-wide EventLogger, which the game scene's Seltalio analytics provider starts, as a
        /// new run finds it: no session, and no send under way (a send cut off by the last test's reset would block
        /// sending for good). It stays initialized, as a second Init is ignored.
        /// </summary>
        private static void ResetEventLogger()
        {
            const BindingFlags Fields = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(EventLogger).GetField("_session", Fields).SetValue(EventLogger.instance, null);
            typeof(EventLogger).GetField("_applicationPausedTimestamp", Fields).SetValue(EventLogger.instance, null);
            typeof(EventLogger).GetProperty("isSending").SetValue(EventLogger.instance, false);
        }
    }
}
