/*
 * A special deal built from a ShopSpecialDealsRecord that also keeps its time window. It ends
 * RunTime hours after StartDate, so a start of 09:00 with RunTime 24 ends at 09:00 the next day.
 * It counts as expired once local time passes that end.
 */
namespace Pelsara.LaneRacers.Shop
{
    using LaneRacers.Sheets;
    using LaneRacers.Store;
    using Localizations;
    using System;
    using UnityEngine;

	public class SpecialDealShopItem : ShopItem
    {
        /// <summary>
        /// Serialized with the item. It only becomes true through SetPurchased.
        /// </summary>
        [SerializeField]
        private bool alreadyPurchased;

        public SpecialDealShopItem(ShopSpecialDealsRecord record) 
            : base(record.ID, record.ProductConfig, record.Reward, record.RequiredCurrency,record.Price)
        {
            StartDate = record.StartDate;
            RunTime = record.RunTime;
        }

        public DateTime StartDate { get; private set; }
        public int RunTime { get; private set; }
        public DateTime EndDate => StartDate + TimeSpan.FromHours(RunTime);
        public bool AlreadyPurchased => alreadyPurchased;

        public void SetPurchased()
        {
            this.alreadyPurchased = true;
        }

        public bool Expired => DateTime.Now > EndDate;

        public override string GetLocalizedTitle() => LocalizationKeys.ShopSpecialDeal.Localized;
    }
}
