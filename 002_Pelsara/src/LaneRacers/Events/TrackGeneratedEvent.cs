namespace Pelsara.LaneRacers.Events
{
	/// <summary>
	/// Dispatched when a track has been fully generated.
	/// </summary>
	public class TrackGeneratedEvent
	{
	}
}
