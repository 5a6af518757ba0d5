/*
 * Message carrying the Unity Purchasing initialization failure reason in a readonly field set by
 * the constructor.
 */
using UnityEngine.Purchasing;

namespace Pelsara.LaneRacers.Shop
{
    public class OnShopInitializationFailedEvent
    {
        public readonly InitializationFailureReason FailureReason;

        public OnShopInitializationFailedEvent(InitializationFailureReason failureReason)
        {
            this.FailureReason = failureReason;
        }
    }
}
