/*
 * Drives one special-deal card. Initialize injects services, wires the purchase button and runs
 * the expiry check. That check either locks the card, or updates the countdown and restarts a
 * refresh routine that calls the check again. A successful purchase grants every reward, marks the
 * item purchased, saves player data and redraws the card. Nothing here clears the locked flag once
 * it is set, and the routine is stopped whenever the object is disabled.
 */
using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.UI.Generic;
using Pelsara.Localizations;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Shop
{
  public class SpecialDealItemGUI : MonoBehaviour, IItemGUI<SpecialDealShopItem>
  {
    [Inject]
    private ShopService shopService;
    [Inject]
    private BasePlayerDataService playerDataService;
    [SerializeField]
    private TextMeshProUGUI expireText;
    [SerializeField]
    private GameObject alreadyPurchasedBanner;
    [SerializeField]
    private PurchaseButtonSubPrefab purchaseButtonSubPrefab;

    private SpecialDealShopItem shopItem;
    private bool locked;
    private Routine refreshRoutine;

    public void Initialize(SpecialDealShopItem targetItem)
    {
      ServiceInjector.InjectInto(this);
      shopItem = targetItem;
      purchaseButtonSubPrefab.Instance.Setup(shopItem, OnClick);
      OnCountdownFinished();
      UpdateVisuals();
		}

		private void OnDisable()
		{
			StopRoutine();
		}

		private void OnClick()
		{
			shopService.Purchase(shopItem, OnPurchaseProcessed);
		}

		private void OnPurchaseProcessed(bool success)
		{
      // A failed purchase leaves the item, its rewards and the visuals unchanged.
      if (!success)
        return;
      
      foreach (var reward in shopItem.Rewards)
        reward.Process();
      shopItem.SetPurchased();
      // SetDirty comes before SaveIfDirty so that the purchase state and granted rewards are
      // written out.
      playerDataService.SetDirty();
      playerDataService.SaveIfDirty();
      UpdateVisuals();
		}

		private void UpdateVisuals()
		{
			var localItemAlreadyPurchased = shopItem.AlreadyPurchased;
			alreadyPurchasedBanner.SetActive(localItemAlreadyPurchased);
			purchaseButtonSubPrefab.Instance.gameObject.SetActive(!localItemAlreadyPurchased);
			SetExpireText();

			// A locked card hides the purchase button and the countdown; an unlocked one keeps its
			// refresh routine running.
			if (locked)
			{
				purchaseButtonSubPrefab.gameObject.SetActive(false);
				expireText.gameObject.SetActive(false);
			}
			else
			{
				StartRefreshRoutine();
			}
		}

		private void StartRefreshRoutine()
		{
			StopRoutine();

			refreshRoutine = Routine.UpdateSeconds(60, null, OnCountdownFinished);
		}

		private void StopRoutine()
		{
			if (refreshRoutine != null)
				refreshRoutine.Stop();
		}

		private void OnCountdownFinished()
		{
			var diff = shopItem.EndDate.Date - DateTime.Now;
  			if (diff < TimeSpan.FromSeconds(0))
			{
				locked = true;
				UpdateVisuals();
			}
			else
			{
				SetExpireText();
				StartRefreshRoutine();
			}
		}

		private void SetExpireText()
		{
			var diff = shopItem.EndDate.Date - DateTime.Now;
			// Example: 26 h 5 min left gives TotalHours 26.08, floored to 26, and Minutes 5.
			expireText.text = LocalizationKeys.ShopExpireCountdown.FormatLocalized(Math.Floor(diff.TotalHours), diff.Minutes);
		}
  }
}
