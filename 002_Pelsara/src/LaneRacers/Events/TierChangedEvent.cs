/*
 * Records the tier before and after a change; both values are fixed at construction.
 */
namespace Pelsara.LaneRacers.Events
{
    public class TierChangedEvent
    {
        public readonly int PreviousTier;
        public readonly int NewTier;

        public TierChangedEvent(int previousTier, int newTier)
        {
            PreviousTier = previousTier;
            NewTier = newTier;
        }
    }
}
