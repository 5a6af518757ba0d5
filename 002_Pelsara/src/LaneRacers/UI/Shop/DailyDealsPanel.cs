/*
 * Confirmation panel for daily deals. When the item is a DailyDealsShopItem, the panel shows
 * itself and fills its reward card sub-prefab from that item. Any other item type, or null, hides
 * the panel, because the as cast yields null in both cases.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.UI.Generic;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Shop
{
    public class DailyDealsPanel : BaseConfirmationPopupPanel
    {
        [SerializeField] private ShopCardRewardVisualSubPrefab cardRewardVisualSubPrefab;
        
        public override void Setup(ShopItem shopItem)
        {
            DailyDealsShopItem item = shopItem as DailyDealsShopItem;

            if (item == null)
            {
                gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(true);

            cardRewardVisualSubPrefab.Instance.Setup(item);
        }
    }
}
