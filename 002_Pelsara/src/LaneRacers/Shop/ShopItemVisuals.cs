/*
 * Asset type, created from the Shop menu, that lists ShopItemVisual values through the framework's
 * Enum base.
 */
using Pelsara.Framework.Enums;
using Pelsara.Framework.Sheets;
using UnityEngine;

namespace Pelsara.LaneRacers.Shop
{
    [CreateAssetMenu(menuName = "Shop/ShopItemVisuals", fileName = "ShopItemVisuals")]
    public class ShopItemVisuals : Enum<ShopItemVisual>
    {
    }
}
