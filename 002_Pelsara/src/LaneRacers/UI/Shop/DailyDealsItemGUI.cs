/*
 * Shop card for a daily deal whose first reward is a collectable. It shows the reward card, a
 * collection-progress slider, and one of a buy button, a purchased marker or an unlocked marker.
 * Initialize must run before OnEnable does anything, and every refresh goes through UpdateVisuals.
 * A successful purchase processes the reward, marks the deal purchased, saves at once and redraws.
 */
using System;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.UI.Generic;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Pelsara.LaneRacers.UI.Shop
{
    public class DailyDealsItemGUI : MonoBehaviour, IItemGUI<DailyDealsShopItem>
    {
        [Inject] private ShopService shopService;
        [Inject] private BasePlayerDataService playerDataService;
		
        [SerializeField] private TextMeshProUGUI title;
        [SerializeField] private ShopCardRewardVisualSubPrefab shopCardRewardVisualSubPrefab;
        [SerializeField] private PositionSlider rewardSlider;
        [SerializeField] private TextMeshProUGUI rewardSliderLabel;
        [SerializeField] private PurchaseButtonSubPrefab purchaseButtonSubPrefab;
        [SerializeField] private GameObject alreadyPurchasedGameObject;
        [SerializeField] private GameObject alreadyUnlockedGameObject;

        /// <summary>
        /// All reward logic on this card uses only the item's first reward.
        /// </summary>
        private Reward Reward 
            => shopItem.Rewards.First();
        private DailyDealsShopItem shopItem;

        private bool initialized;
        public void Initialize(DailyDealsShopItem targetItem)
        {
            initialized = true;
            
            ServiceInjector.InjectInto(this);

            shopItem = targetItem;

            // The title is the deal type's localized format filled with the reward's name.
            title.text = shopItem.Type.LocalizationKey.FormatLocalized(shopItem.Rewards.First().Name);

            UpdateVisuals();
            
            purchaseButtonSubPrefab.Instance.Setup(shopItem, OnClick);
        }

        void OnEnable()
        {
            if(!initialized)
                return;
            
            UpdateVisuals();
        }

        void UpdateVisuals()
        {
            shopCardRewardVisualSubPrefab.Instance.Setup(shopItem);
            UpdateSlider();
            UpdatePurchaseState();
        }

        void UpdateSlider()
        {
            // The cast requires the first reward to be a CollectableReward. Example: 3 collected
            // of 10 gives a slider value of 0.3 and a label built from 3 and 10.
            CollectableReward reward = (CollectableReward)Reward;

            int collected = reward.GetCollectedAmount();
            int max = reward.GetMaxToCollect();
            float value = ((float)collected / max);
            
            rewardSlider.Value = value;

            rewardSliderLabel.text = LocalizationKeys.RewardUpgradeProgress.FormatLocalized(collected, max);
        }

        void UpdatePurchaseState()
        {
            // At most one of the three is active: not purchased and locked shows the buy button,
            // purchased and locked shows the purchased marker, and not purchased but unlocked
            // shows the unlocked marker.
            bool alreadyPurchased = shopItem.AlreadyPurchased;
            bool isUnlocked = shopItem.AreRewardsUnlocked();
            
            purchaseButtonSubPrefab.Instance.gameObject.SetActive(!alreadyPurchased && !isUnlocked);
            alreadyPurchasedGameObject.SetActive(alreadyPurchased && !isUnlocked);
            alreadyUnlockedGameObject.SetActive(alreadyPurchased ?  false : isUnlocked );
        }

        void OnClick()
        {
            shopService.Purchase(shopItem, OnPurchaseProcessed);
        }

        void OnPurchaseProcessed(bool success)
        {
            if (!success)
                return;
            
            Reward.Process();
            
            // Marks the deal purchased and forces a save instead of waiting, then redraws so the
            // buy button hides.
            shopItem.SetPurchased();
            playerDataService.SetDirty();
            playerDataService.SaveIfDirty();
			
            UpdateVisuals();
        }
    }
}
