using System.Collections.Generic;
using System.Linq;
using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.Analytics.Events;
using UnityEngine;
using KHD;

namespace Pelsara.LaneRacers.Analytics
{
	public class FlurryAnalyticsProvider : BaseAnalyticsProvider
	{
		public override AnalyticsProviderType Provider
		{
			get { return AnalyticsProviderType.Flurry; }
		}

#pragma warning disable 0414
		[SerializeField] private string iosApiKey = "YOUR_FLURRY_IOS_API_KEY";
		[SerializeField] private string androidApiKey = "YOUR_FLURRY_ANDROID_API_KEY";
#pragma warning restore 0414

		public override void Initialize()
		{
			SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.SetAppVersion( Application.version );
			SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.SetUserId( SystemInfo.deviceUniqueIdentifier );
			SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.StartSession( iosApiKey, androidApiKey, true );
		}

		protected override void AddEvent(string targetEvent, Dictionary<string, string> targetParameters)
		{
			SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEventWithParameters( targetEvent, targetParameters );
		}

		protected override void AddEvent(string targetEvent)
		{
			SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent( targetEvent );
		}

		protected override void AddPurchaseEvent(IAPAnalyticsEvent targetEvent, Dictionary<string, string> parsedParameters)
		{
#if UNITY_ANDROID
			FlurryAnalyticsAndroid.LogPayment( targetEvent.ShopItem.Id,
				targetEvent.Product.definition.storeSpecificId,
				targetEvent.ShopItem.Rewards.FirstOrDefault().Value,
				( double )targetEvent.Product.metadata.localizedPrice,
				targetEvent.Product.metadata.isoCurrencyCode,
				targetEvent.Product.transactionID,
				parsedParameters );
#endif
		}

		public override void SetAge(int targetAge)
		{
			SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.SetAge( targetAge );
		}

		public override void SetGender(AnalyticsGender targetGender)
		{
			SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.SetGender( targetGender == AnalyticsGender.Male ? FlurryAnalytics.Gender.Male : FlurryAnalytics.Gender.Female );
		}
	}
}
