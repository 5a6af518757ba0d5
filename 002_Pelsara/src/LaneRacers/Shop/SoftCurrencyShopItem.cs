/*
 * A soft currency pack built from a ShopSoftCurrencyRecord. It passes the record's fields to
 * BaseCurrencyShopItem and takes its title from the general soft currency text.
 */
namespace Pelsara.LaneRacers.Shop
{
    using LaneRacers.Metagame.RewardWheel;
    using LaneRacers.Sheets;
    using LaneRacers.Store;
    using Localizations;

    public class SoftCurrencyShopItem : BaseCurrencyShopItem
    {
        public SoftCurrencyShopItem(ShopSoftCurrencyRecord record)
            : base(
            record.ID,
            record.ProductConfig,
            record.Reward,
            record.RequiredCurrency,
            record.Price,
            record.ItemVisual)
        {
        }

        public override string GetLocalizedTitle() => LocalizationKeys.GeneralSoftCurrency.Localized;
   }
}
