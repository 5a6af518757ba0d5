/*
 * Serializable shop state: the three current daily deal items, the special deals, and when daily
 * deals were last refreshed or bought. Each date starts as new DateTime(), which is
 * DateTime.MinValue, until something sets it.
 */
using System;
using Pelsara.LaneRacers.Shop;
using System.Collections.Generic;

namespace Pelsara.LaneRacers.PlayerSaveData.SaveData
{
    [System.Serializable]
    public class ShopData
    {
        public DailyDealsShopItem DailyCarCardItem;
        public DailyDealsShopItem DailyCustomizationItemItem;
        public DailyDealsShopItem DailySkinOrTrailItem;
        public bool WasTrailBefore=false;

        public List<SpecialDealShopItem> SpecialDealShopDatas = new List<SpecialDealShopItem>();
        
        public DateTime LastDailyRefresh = new DateTime();

        public DateTime DailyCarCardPurchaseDate = new DateTime();
        public DateTime DailyCustomizationItemPurchaseDate = new DateTime();
        public DateTime DailySkinOrTrailPurchaseDate = new DateTime();
    }
}
