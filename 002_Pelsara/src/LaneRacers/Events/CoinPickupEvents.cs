/*
 * Data-less nitro signal and a coin pickup message; Amount defaults to 1.
 */
using Pelsara.LaneRacers.Gameplay;

namespace Pelsara.LaneRacers.Events
{
	public class DisplayNitroEvent
	{

	}

    public class CoinPickupEvent
    {
        public CoinPickup source;
        public int Amount = 1;
    }
}
