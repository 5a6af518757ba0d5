/*
 * An asset type, created from the Shop menu, that holds SpecialDealType values through the
 * framework Enum base.
 */
namespace Pelsara.LaneRacers.Shop
{
    using Framework.Enums;
    using System;
    using UnityEngine;

    [CreateAssetMenu(menuName = "Shop/SpecialDealTypes", fileName = nameof(SpecialDealTypes))]
    public class SpecialDealTypes : Enum<SpecialDealType> { }
}
