/*
 * Empty marker event; listeners react to its type alone.
 */
namespace Pelsara.LaneRacers.Events
{
    public class TierCompetitorsChangedEvent
    {
    }
}
