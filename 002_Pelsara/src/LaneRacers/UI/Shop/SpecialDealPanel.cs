/*
 * Confirmation panel that only toggles its own visibility: active for a SpecialDealShopItem and
 * hidden for any other item or null; it fills in no content.
 */
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.Tutorials;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Shop
{
	public class SpecialDealPanel : BaseConfirmationPopupPanel
	{
		public override void Setup(ShopItem shopItem)
		{
			SpecialDealShopItem item = shopItem as SpecialDealShopItem;

			if (item == null)
			{
				gameObject.SetActive(false);
				return;
			}

			gameObject.SetActive(true);
		}
	}
}
