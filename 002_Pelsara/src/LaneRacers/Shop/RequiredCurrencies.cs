/*
 * Asset type, created from the Shop/Currencies menu, that lists RequiredCurrency values through
 * the framework's Enum base.
 */
using Pelsara.Framework.Enums;
using Pelsara.Framework.Sheets;
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Shop
{
    [CreateAssetMenu(menuName = "Shop/Currencies", fileName = "RequiredCurrencies")]
    public class RequiredCurrencies : Enum<RequiredCurrency>
    {
    }
}
