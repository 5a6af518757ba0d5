/*
 * Confirmation panel for spin-token items. It shows only when the item is a SpinTokenShopItem and
 * loads the shared spin-token reward visual from RewardConfig, not a visual from the item itself.
 * Any other item hides it.
 */
using Pelsara.LaneRacers.Metagame.RewardWheel;
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.UI.Widgets;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Shop
{
    public class SpinTokenPanel : BaseConfirmationPopupPanel
    {
        [SerializeField] SnapshotImage snapshotImage;

        public override void Setup(ShopItem shopItem)
        {
            SpinTokenShopItem spinTokenShopItem = shopItem as SpinTokenShopItem;

            if (spinTokenShopItem == null)
            {
                gameObject.SetActive(false);
                return;
            }
			
            gameObject.SetActive(true);

            snapshotImage.Load(RewardConfig.SpinToken.RewardVisualPrefab.gameObject, true); 
        }
    }
}
