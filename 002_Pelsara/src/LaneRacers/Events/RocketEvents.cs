/*
 * Two read-only messages that each hold one Rocket reference, set once in the constructor; they
 * differ only by type.
 */
using Pelsara.LaneRacers.Gameplay;

namespace Pelsara.LaneRacers.Events
{
    public class RocketUpdateEvent
    {
        public readonly Rocket Rocket;

        public RocketUpdateEvent(Rocket rocket)
        {
            Rocket = rocket;
        }
    }

    public class RocketLaunchedEvent
    {
        public readonly Rocket Rocket;

        public RocketLaunchedEvent(Rocket rocket)
        {
            Rocket = rocket;
        }
    }
}
