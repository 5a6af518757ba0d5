/*
 * Holds an oil slick hit: the vehicle that struck the slick and the vehicle that dropped it. The
 * constructor takes the target first.
 */
namespace Pelsara.LaneRacers.Gameplay
{
    public class OilSlickHitEvent
    {
        public OilSlickHitEvent(Vehicle target, Vehicle owner)
        {
            Owner = owner;
            Target = target;
        }

        public Vehicle Target { get; private set; }
        public Vehicle Owner { get; private set; }
    }
}
