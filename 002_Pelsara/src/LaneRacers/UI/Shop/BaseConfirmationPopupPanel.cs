/*
 * Abstract base for confirmation popup panels that are filled from a shop item through Setup;
 * CurrencyPanel, DailyDealsPanel, SpecialDealPanel and SpinTokenPanel derive from it.
 */
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.UI.Generic;
using Pelsara.LaneRacers.UI.Popups;
using Pelsara.LaneRacers.UI.Widgets;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Shop
{
	public abstract class BaseConfirmationPopupPanel : MonoBehaviour
	{
		public abstract void Setup(ShopItem shopItem);
	}
}
