/*
 * Reports a single reward-wheel result to the Seltalio provider. The constructor takes the wheel
 * type passed in and, from the Reward, its RewardType as Prize and its Value as Amount; nothing is
 * read after construction.
 */
using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.UI;

namespace Pelsara.LaneRacers.Analytics.Events
{
	/// <summary>
	/// Reward-wheel result for Seltalio: wheel type, prize type and amount.
	/// </summary>
	public class WheelAnalyticsEvent : BaseAnalyticsEvent
	{
		private const string EVENT_ID = "WheelEvent";

		public override string EventID
		{
			get { return EVENT_ID; }
		}

		public override AnalyticsProviderType TrackProviders
		{
			get { return AnalyticsProviderType.Seltalio; }
		}

		public WheelAnalyticsEvent(Reward targetReward, RewardsWheelType targetRewardsWheelType)
		{
			SetParamenterValue( ParametersID.WHEEL_TYPE, targetRewardsWheelType );
			SetParamenterValue( ParametersID.PRIZE, targetReward.RewardType );
			SetParamenterValue( ParametersID.AMOUNT, targetReward.Value );
		}

		private class ParametersID
		{
			public const string WHEEL_TYPE = "WheelType";
			public const string AMOUNT = "Amount";
			public const string PRIZE = "Prize";
		}
	}
}
