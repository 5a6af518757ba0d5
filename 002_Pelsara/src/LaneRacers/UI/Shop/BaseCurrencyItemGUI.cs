/*
 * Shop card for a currency item. Initialize must run first: it stores the item, creates the first
 * reward's visual if missing, wires the purchase button, and loads the snapshot and the subclass's
 * title. Buying goes through the shop service and processes every reward of the item on success.
 * Hiding the window removes the visuals of all the item's rewards.
 */
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.UI.Generic;
using Pelsara.LaneRacers.UI.Popups;
using Pelsara.LaneRacers.UI.Widgets;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Shop
{
	public abstract class BaseCurrencyItemGUI<T> : MonoBehaviour, IItemGUI<T>, IOnWindowHide where T : BaseCurrencyShopItem
	{
		
		[Inject] private ShopService shopService;
		[Inject] private BasePlayerDataService playerDataService;
		
		[SerializeField] private TextMeshProUGUI title;
		[SerializeField] private SnapshotImage snapshotImage;
		[SerializeField] private PurchaseButtonSubPrefab purchaseButtonSubPrefab;
		

		protected T ShopItem;

		/// <summary>
		/// Set by Initialize; OnEnable checks it because the card can be enabled before any item is
		/// assigned.
		/// </summary>
		private bool initialized;

		protected abstract string GetLocalizedTitle();
		public void Initialize(T targetItem)
		{
			initialized = true;

			ServiceInjector.InjectInto(this);
			ShopItem = targetItem;
			
			Reward reward = ShopItem.Rewards.First();

            // Only the first reward gets a visual instance, built from its config's visual prefab.
            if(reward.Instance == null)
                reward.Initialize(reward.Config.RewardVisualPrefab);
			
			purchaseButtonSubPrefab.Instance.Setup(ShopItem, OnClick);
			
			SetSnapshot();

			title.text = GetLocalizedTitle();
		}

		float GetPrice()
		{
			if(ShopItem.ProductConfig != null)
				return (float)ShopItem.ProductConfig.Price;
			
			return ShopItem.Price;
		}
		
		void OnEnable()
		{
			if(!initialized)
				return;
			
			SetSnapshot();
		}

		void SetSnapshot()
		{
			snapshotImage.Load(GetSnapshotPrefab(), true);
		}

		GameObject GetSnapshotPrefab()
		{
			return ShopItem.ShopItemVisual.SnapshotPrefab;
		}

		void OnClick()
		{
			shopService.Purchase(ShopItem, OnPurchaseProcessed);
		}

		void OnPurchaseProcessed(bool success)
		{
			// A failed purchase leaves every reward unprocessed.
			if(!success)
				return;
            
			int count = ShopItem.Rewards.Count;
			for (int i = 0; i < count; i++)
			{
				Reward reward = ShopItem.Rewards[i];
				reward.Process();
			}
		}

		void IOnWindowHide.OnWindowHide()
		{
			// ShopItem stays null until Initialize, so a card that was never initialized skips the
			// cleanup.
			if(ShopItem == null)
				return;
			
			int count = ShopItem.Rewards.Count;
			for (int i = 0; i < count; i++)
			{
				Reward reward = ShopItem.Rewards[i];
				reward.RemoveVisual();
			}
		}
	}
}
