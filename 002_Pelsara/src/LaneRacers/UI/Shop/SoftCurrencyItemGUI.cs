/*
 * Builds a soft-currency shop entry's title by formatting the item's amount into localized text.
 */
using Pelsara.LaneRacers.Shop;
using Pelsara.Localizations;

namespace Pelsara.LaneRacers.UI.Shop
{
	public class SoftCurrencyItemGUI : BaseCurrencyItemGUI<SoftCurrencyShopItem>
	{
		protected override string GetLocalizedTitle()
		{
			return LocalizationKeys.GeneralSoftCurrencyAmount.FormatLocalized(ShopItem.GetAmount());
		}
	}
}
