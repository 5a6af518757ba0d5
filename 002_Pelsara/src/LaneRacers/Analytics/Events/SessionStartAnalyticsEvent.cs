/*
 * Builds the session-start analytics event. Every parameter is read once in the constructor from
 * the player data service and the competition service, so the values sent describe the player when
 * the object is created, not when it is sent. The event ID and target provider are fixed constants
 * returned by the overridden properties.
 */
using Pelsara.LaneRacers.Analytics.Data;

namespace Pelsara.LaneRacers.Analytics.Events
{
	/// <summary>
	/// Session-start snapshot sent only to Seltalio: selected character and vehicle, league name
	/// and position, and both currency totals.
	/// </summary>
	public class SessionStartAnalyticsEvent : BaseAnalyticsEvent
	{
		private const string EVENT_ID = "SessionEventStart";

		public override string EventID
		{
			get { return EVENT_ID; }
		}

		public override AnalyticsProviderType TrackProviders
		{
			get { return AnalyticsProviderType.Seltalio; }
		}

		/// <summary>
		/// Each line reads through a service reference, so those services must already hold player
		/// data and a player competitor when this runs.
		/// </summary>
		public SessionStartAnalyticsEvent()
		{
			SetParamenterValue( ParametersID.CURRENT_CHARACTER, playerDataService.Reference.PlayerData.SelectedCharacter );
			SetParamenterValue( ParametersID.CURRENT_VEHICLE, playerDataService.Reference.PlayerData.CurrentSelectedVehicle );
			SetParamenterValue( ParametersID.CUR_LEAGUE_POSITION, competitionService.Reference.PlayerCompetitor.TierPosition );
			SetParamenterValue( ParametersID.CUR_LEAGUE, playerDataService.Reference.PlayerData.CupData.GetCurrentLeagueName() );
			SetParamenterValue( ParametersID.TOT_SOFT_CURRENCY, playerDataService.Reference.PlayerData.SoftCurrency.Amount );
			SetParamenterValue( ParametersID.TOT_HARD_CURRENCY, playerDataService.Reference.PlayerData.HardCurrency.Amount );
		}

		private class ParametersID
		{
			public const string CURRENT_CHARACTER = "CurrentCharacter";
			public const string CURRENT_VEHICLE = "CurrentVehicle";
			public const string TOT_SOFT_CURRENCY = "TotSoftCurrency";
			public const string TOT_HARD_CURRENCY = "TotHardCurrency";
			public const string CUR_LEAGUE_POSITION = "CurLeaguePosition";
			public const string CUR_LEAGUE = "CurLeague";
		}
	}
}
