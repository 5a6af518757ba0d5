/*
 * Asset type, created from the Shop menu, that holds MiscellaneousType values through the
 * framework's Enum base.
 */
using Pelsara.Framework.Enums;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.Store;
using System;
using UnityEngine;
using Pelsara.LaneRacers.Sheets;

namespace Pelsara.LaneRacers.Shop
{
    [CreateAssetMenu(menuName = "Shop/MiscellaneousTypes", fileName = "MiscellaneousTypes")]
    public class MiscellaneousTypes : Enum<MiscellaneousType> { }
}
