/*
 * Event data holding the finished cup's config in a readonly field.
 */
using Pelsara.LaneRacers.Metagame.Cups;

namespace Pelsara.LaneRacers.Events
{
    public class CupFinishedEvent
    {
        public readonly ICupConfig CupConfig;

        public CupFinishedEvent(ICupConfig cupConfig)
        {
            CupConfig = cupConfig;
        }
    }
}
