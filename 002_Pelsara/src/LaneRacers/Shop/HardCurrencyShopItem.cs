/*
 * Shop item whose title is always the general hard-currency label and whose price comes from the
 * store product.
 */
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.Store;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.Localizations;

namespace Pelsara.LaneRacers.Shop
{
    public class HardCurrencyShopItem : BaseCurrencyShopItem
    {
        public HardCurrencyShopItem(ShopHardCurrencyRecord record) : base(record.ID, record.ProductConfig, record.Reward, record.RequiredCurrency, record.Price, record.ItemVisual) { }

        public override string GetLocalizedTitle()
        {
            return LocalizationKeys.GeneralHardCurrency.Localized;
        }

        public override string GetLocalizedPrice()
        {
            // Without a config or a loaded store product, the confirm-purchase label is shown in
            // place of a price; ShopItem's free label and currency formatting are never used here.
            if (ProductConfig == null || ProductConfig.Product == null)
            {
                return LocalizationKeys.ConfirmPurchaseConfirm.Localized;
            }

            return ProductConfig.Product.metadata.localizedPriceString;
        }
    }
}
