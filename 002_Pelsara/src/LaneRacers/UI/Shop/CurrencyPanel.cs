/*
 * Confirmation panel for currency items: when the item is a BaseCurrencyShopItem it shows itself
 * and loads the item's snapshot prefab; otherwise it hides itself.
 */
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.UI.Widgets;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Shop
{
	public class CurrencyPanel : BaseConfirmationPopupPanel
	{
		[SerializeField] private SnapshotImage snapshotImage;

		public override void Setup(ShopItem shopItem)
		{
			BaseCurrencyShopItem item = shopItem as BaseCurrencyShopItem;

			if (item == null)
			{
				gameObject.SetActive(false);
				return;
			}
			
			gameObject.SetActive(true);

			snapshotImage.Load(item.ShopItemVisual.SnapshotPrefab, true);
		}
	}
}
