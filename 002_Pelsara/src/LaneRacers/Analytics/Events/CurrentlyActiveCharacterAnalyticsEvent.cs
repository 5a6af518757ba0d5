/*
 * Reports the player's currently selected character to Flurry.
 */
using Pelsara.LaneRacers.Analytics.Data;

namespace Pelsara.LaneRacers.Analytics.Events
{
	public class CurrentlyActiveCharacterAnalyticsEvent : BaseAnalyticsEvent
	{
		#region Nested Type: ParametersID

		private class ParametersID
		{
			public const string CHARACTER_ID	= "CharacterID";
		}

		#endregion

		#region Fields

		/**************************************************/
		private const string EVENT_ID = "Currently Active Character";

		#endregion

		#region Constructors

		/**************************************************/
		public CurrentlyActiveCharacterAnalyticsEvent()
		{
			// The value is read once, when the event is built, and stored through ToString.
			// CharacterCustomizationAnalyticsEvent uses the character's name key instead.
			SetParamenterValue(ParametersID.CHARACTER_ID, playerDataService.Reference.PlayerData.SelectedCharacter);
		}

		#endregion

		#region Properties

		/**************************************************/
		public override AnalyticsProviderType TrackProviders
		{
			get { return AnalyticsProviderType.Flurry; }
		}

		/**************************************************/
		public override string EventID
		{
			get { return EVENT_ID; }
		}

		#endregion
	}
}
