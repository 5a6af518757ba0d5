/*
 * Event data holding the started cup's config in a readonly field.
 */
using Pelsara.LaneRacers.Metagame.Cups;

namespace Pelsara.LaneRacers.Events
{
    public class CupStartedEvent
    {
        public readonly ICupConfig CupConfig;

        public CupStartedEvent(ICupConfig cupConfig)
        {
            CupConfig = cupConfig;
        }
    }
}
