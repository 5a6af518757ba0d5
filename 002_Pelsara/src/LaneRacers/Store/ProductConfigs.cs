/*
 * Asset type, created from the Shop/ProductConfigs menu, that lists ProductConfig values through
 * the framework's Enum base.
 */
using Pelsara.Framework.Enums;
using Pelsara.Framework.Sheets;
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Store
{
    [CreateAssetMenu(menuName = "Shop/ProductConfigs", fileName = "ProductConfigs")]
    public class ProductConfigs : Enum<ProductConfig> { }
}
