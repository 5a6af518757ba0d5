/*
 * Hard-currency shop card whose title is the localized hard-currency amount text filled with the
 * item's amount.
 */
using Pelsara.Localizations;
using Pelsara.LaneRacers.Shop;

namespace Pelsara.LaneRacers.UI.Shop
{
    public class HardCurrencyItemGUI : BaseCurrencyItemGUI<HardCurrencyShopItem>
    {
        protected override string GetLocalizedTitle()
        {
            return LocalizationKeys.GeneralHardCurrencyAmount.FormatLocalized(ShopItem.GetAmount());
        }
    }
}
