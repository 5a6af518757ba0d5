/*
 * Measures one visit to the vehicle visuals window. The constructor subscribes to skin-change,
 * trail-change and window-hide events and notes the UTC open time, and each skin or trail change
 * adds one to ChangesMade. When that window hides, Finish records the seconds spent plus the
 * selected vehicle, skin and trail, marks the event ready, submits it and unsubscribes, so an
 * instance should be created as the window opens.
 */
using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.UI;
using VehicleCustomizationEvents = Pelsara.LaneRacers.UI.Events.VehicleCustomizationEvents;

namespace Pelsara.LaneRacers.Analytics.Events
{
	public class VehicleCustomizationAnalyticsEvent : BaseAnalyticsEvent
	{
		private const string EVENT_ID = "VehicleCustomizationEvent";

		private static ServiceReference<IWindowService> windowService;

		public override string EventID
		{
			get { return EVENT_ID; }
		}

		public override AnalyticsProviderType TrackProviders
		{
			get { return AnalyticsProviderType.Seltalio; }
		}

		/// <summary>
		/// False until Finish has filled in time, vehicle, skin and trail, so the event reports
		/// itself unready while the window is open.
		/// </summary>
		public override bool IsReady
		{
			get { return isReady; }
		}

		private bool isReady;

		private DateTime openTime;

		public VehicleCustomizationAnalyticsEvent()
		{
			globalDispatcher.Reference.Listen<VehicleCustomizationEvents.UserChangedSkinEvent>( OnUserChangedSkin );
			globalDispatcher.Reference.Listen<VehicleCustomizationEvents.UserChangedTrailEvent>( OnUserChangedTrail );

			windowService.Reference.OnHideWindowEvent += OnHideWindow;

			// Starts the counter at zero for IncreaseParameterCount; two skin changes and one
			// trail change, for example, leave ChangesMade at 3.
			SetParamenterValue( ParametersID.CHANGES_MADE, 0 );

			openTime = DateTime.UtcNow;
		}

		private void OnUserChangedTrail( VehicleCustomizationEvents.UserChangedTrailEvent obj )
		{
			IncreaseParameterCount( ParametersID.CHANGES_MADE, 1 );
		}

		private void OnUserChangedSkin( VehicleCustomizationEvents.UserChangedSkinEvent userChangedSkinEvent )
		{
			IncreaseParameterCount( ParametersID.CHANGES_MADE, 1 );
		}

		private void OnHideWindow( IWindow window )
		{
			// Hides of any other window are ignored, so the event stays open.
			if( window == WindowID.VehicleVisualsWindow.GetWindow() )
			{
				Finish();
			}
		}

		private void Finish()
		{
			TimeSpan timeSpent = DateTime.UtcNow - openTime;

			SetParamenterValue( ParametersID.TIME_SPENT, timeSpent.TotalSeconds );

			var currentSelectedVehicle = playerDataService.Reference.PlayerData.CurrentSelectedVehicle;
			var vehicleData = playerDataService.Reference.PlayerData.VehicleCollection.Get( currentSelectedVehicle );

			SetParamenterValue( ParametersID.VEHICLE_ID, currentSelectedVehicle );
			SetParamenterValue( ParametersID.SKIN_ID, vehicleData.SelectedSkin );
			SetParamenterValue( ParametersID.TRAIL_ID, vehicleData.SelectedTrail );

			isReady = true;

			Submit();

			// Drops the dispatcher listeners and the hide handler, so later changes are not
			// counted and Finish cannot run a second time for this instance.
			globalDispatcher.Reference.ReleaseAll( this );
			windowService.Reference.OnHideWindowEvent -= OnHideWindow;
		}

		private class ParametersID
		{
			public const string VEHICLE_ID = "VehicleID";
			public const string SKIN_ID = "SkinID";
			public const string TRAIL_ID = "TrailID";
			public const string TIME_SPENT = "TimeSpent";
			public const string CHANGES_MADE = "ChangesMade";
		}
	}
}
