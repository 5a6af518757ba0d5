/*
 * Custom action that buys the tutorial spin tokens through the shop service. On first use it
 * builds its own shop item, copied from the shop's spin token item but with the last constructor
 * argument set to 0. A successful purchase processes each reward of that item and dispatches a
 * PurchasedSpinTokensEvent; a failed one calls Invoke again, starting another purchase.
 */
using System.Collections.Generic;
using UnityEngine;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.Shop;
using Scripts.Utility;

namespace Pelsara.LaneRacers.Tutorials.CustomAction {
    [CreateAssetMenu(menuName = "CustomActions/PurchaseSpintokens", fileName = "PurchaseSpintokens")]
    public class PurchaseSpinTokens : Scripts.Utility.CustomAction {

        /// <summary>
        /// Built on the first Invoke and kept, so later invocations and retries reuse the same
        /// item.
        /// </summary>
        private SpinTokenShopItem spinTokenShopItem;

        private ServiceReference<ShopService> shopServiceReference = new ServiceReference<ShopService>();
        private ServiceReference<EventTracking.IEventTracker> dispatcher = new ServiceReference<EventTracking.IEventTracker>();

        private string key = "com.pelsarastudios.spintokens.tutorial";

        public override void Invoke() {

            if(this.spinTokenShopItem == null) {
                this.InitializeSpinToken();
            }
            this.shopServiceReference.Reference.Purchase(this.spinTokenShopItem, this.OnPurchase);
        }

        private void InitializeSpinToken() {
            SpinTokenShopItem sourceItem = this.shopServiceReference.Reference.GetSpinTokenShopItem();
            this.spinTokenShopItem = new SpinTokenShopItem(sourceItem.Id, sourceItem.ProductConfig, sourceItem.RewardsKey, sourceItem.RequiredCurrency, 0);
        }

        private void OnPurchase(bool result) {

            // A failure retries immediately with no limit on attempts in this class.
            if(!result) {
                Invoke();
                return;
            }

            List<Reward> rewards = this.spinTokenShopItem.Rewards;
            for (int i = 0; i < rewards.Count; i++) {
                Reward reward = rewards[i];
                reward.Process();
            }

            this.dispatcher.Reference.Dispatch(this, new PurchasedSpinTokensEvent());
        }
    }
}
