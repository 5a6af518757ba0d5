/*
 * A listener callback with its target object, invoked with untyped data.
 */
namespace Pelsara.LaneRacers.EventTracking
{
	public interface IEventDelegate
	{
		object Target { get; }
		void Invoke(object data);
	}
}
