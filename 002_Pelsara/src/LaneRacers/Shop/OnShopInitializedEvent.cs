/*
 * Event type with no data; only its type carries meaning to receivers.
 */
namespace Pelsara.LaneRacers.Shop
{
    public class OnShopInitializedEvent { }
}
