/*
 * Reports a named UI event to Flurry with no parameters. The caller supplies the event ID, which
 * the EventID property returns unchanged, and ParametersID lists screen names that can serve as
 * such IDs.
 */
using Pelsara.LaneRacers.Analytics.Data;
using UnityEngine;

namespace Pelsara.LaneRacers.Analytics.Events
{
	public class UIAnalyticsEvent : BaseAnalyticsEvent
	{
		/// <summary>
		/// Set only by the constructor, so an instance reports a single event ID for its whole
		/// life.
		/// </summary>
		private string eventID;

		public override string EventID
		{
			get { return eventID; }
		}

		public override AnalyticsProviderType TrackProviders
		{
			get { return AnalyticsProviderType.Flurry; }
		}

		/// <summary>
		/// The string is stored as given, with no check against the ParametersID list, so any text
		/// becomes the event name.
		/// </summary>
		public UIAnalyticsEvent(string targetEventID)
		{
			eventID = targetEventID;
		}

		/// <summary>
		/// Despite its name, nothing in this class uses these constants as parameter keys; being
		/// public, they can be passed to the constructor as event IDs, e.g. new
		/// UIAnalyticsEvent(ParametersID.UI_SCREEN_SHOP_WINDOW).
		/// </summary>
		public static class ParametersID
		{
			public const string UI_SCREEN_MENU_WINDOW = "UI_Screen_MenuWindow";
			public const string UI_SCREEN_PAUSE_WINDOW = "UI_Screen_PauseWindow";
			public const string UI_SCREEN_REWARDS_WINDOW = "UI_Screen_RewardsWindow";
			public const string UI_SCREEN_VEHICLE_SELECT_WINDOW = "UI_Screen_VehicleSelectWindow";
			public const string UI_SCREEN_CHARACTER_CUSTOMIZATION_WINDOW = "UI_Screen_CharacterCustomizationWindow";
			public const string UI_SCREEN_TOKEN_SHOP_WINDOW = "UI_Screen_TokenShopWindow";
			public const string UI_SCREEN_CUP_WINDOW = "UI_Screen_CupWindow";
			public const string UI_SCREEN_PRESENT_REWARD_WINDOW = "UI_Screen_PresentRewardWindow";
			public const string UI_SCREEN_PLAYER_LEVEL_UP_WINDOW = "UI_Screen_PlayerLevelUpWindow";
			public const string UI_SCREEN_SETTINGS_MENU = "UI_Screen_SettingsMenu";
			public const string UI_SCREEN_TIER_OVERVIEW_WINDOW = "UI_Screen_TierOverviewWindow";
			public const string UI_SCREEN_PODIUM_SEQUENCE_WINDOW = "UI_Screen_PodiumSequenceWindow";
			public const string UI_SCREEN_CUP_END_WINDOW_POPUP = "UI_Screen_CupEndWindowPopup";
			public const string UI_SCREEN_CUP_START_WINDOW_POPUP = "UI_Screen_CupStartWindowPopup";
			public const string UI_SCREEN_CHEST_REWARD_WINDOW = "UI_Screen_ChestRewardWindow";
			public const string UI_SCREEN_TIER_COMPLETED_WINDOW = "UI_Screen_TierCompletedWindow";
			public const string UI_SCREEN_CHALLENGE_ACTIVE_WINDOW = "UI_Screen_ChallengeActiveWindow";
			public const string UI_SCREEN_CHALLENGE_COMPLETE_WINDOW = "UI_Screen_ChallengeCompleteWindow";
			public const string UI_SCREEN_SHOP_WINDOW = "UI_Screen_ShopWindow";
			public const string UI_SCREEN_CLOUD_RESTORING_WINDOW = "UI_Screen_CloudRestoringWindow";
		}
	}
}
