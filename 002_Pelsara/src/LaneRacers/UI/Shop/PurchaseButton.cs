/*
 * Shows a shop item's price on a button and forwards clicks to the callback given to Setup. The
 * button listener is added in Awake and removed in OnDestroy, and a click before Setup does
 * nothing because the callback is still null.
 */
using System;
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.Shop;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Shop
{
	public class PurchaseButton : MonoBehaviour
	{
		[Header("Components")]
		[SerializeField]
		private Button button;
		[SerializeField]
		private Image icon;
		[SerializeField]
		private TextMeshProUGUI text;
		[Header("Icons")]
		[SerializeField]
		private Sprite hardCurrencyIcon;
		[SerializeField]
		private Sprite softCurrencyIcon;

		private Action onClickCallback;

		private void Awake()
		{
			button.onClick.AddListener(OnClick);
		}

		private void OnDestroy()
		{
			button.onClick.RemoveListener(OnClick);
		}

    private void OnClick()
    {
      if (onClickCallback != null)
        onClickCallback();
    }

		public void Setup(ShopItem shopItem, Action onClick)
		{
			// Hard and Soft each get their own currency sprite; any other currency, such as Money,
			// hides the icon.
			if (shopItem.RequiredCurrency == RequiredCurrency.Hard)
				icon.sprite = hardCurrencyIcon;
			else if (shopItem.RequiredCurrency == RequiredCurrency.Soft)
				icon.sprite = softCurrencyIcon;
			else
				icon.gameObject.SetActive(false);

			// Money items show the localized store price string; all others show the numeric
			// Price, for example 250.
			text.text = shopItem.RequiredCurrency == RequiredCurrency.Money ? shopItem.GetLocalizedPrice() : shopItem.Price.ToString();
			onClickCallback = onClick;
		}
  }
}
