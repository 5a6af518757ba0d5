namespace Pelsara.LaneRacers.Events
{
	public class VehicleRacePositionChangedEvent
	{
		public int OldPosition;
		public int NewPosition;
	}

	/// <summary>
	/// RaceTime is a float and pairs with ToTimeSpanFromSeconds for display.
	/// </summary>
	public class VehicleRaceTimeUpdateEvent
    {
        public float RaceTime;
    }
}
