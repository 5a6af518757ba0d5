/*
 * Purchase confirmation window and its popup. Callers use the static Open, which fills the popup
 * from a shop item and opens the window; it depends on the window having stored itself as the
 * single instance during initialization. The popup shows title, amount and price, reports the
 * player's choice once through the stored callback, and hides. For real-money items, confirming
 * also opens the processing-purchase window. Button listeners are added on initialization and
 * removed on destroy.
 */
using UnityEngine;
using Pelsara.Framework.Enums;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.Ui.BasePopups;
using Pelsara.LaneRacers.UI.Shop;
using Pelsara.Localizations;
using TMPro;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;

namespace Pelsara.LaneRacers.UI.Windows.ConfirmPurchase
{
	public class ConfirmPurchasePopup : BasePopup
	{
		[SerializeField] private TextMeshProUGUI titleText;
		[SerializeField] private TextMeshProUGUI confirmationText;
		[SerializeField] private Button confirmationButton;
		[SerializeField] private Button cancelButton;
		[SerializeField] private List<BaseConfirmationPopupPanel> panels;

		[Inject] private IWindowService windowService;

		private Action<bool> callback;
		private ShopItem shopItem;

		public override void OnWindowInitialized(Window window)
		{
			base.OnWindowInitialized(window);

			ServiceInjector.InjectInto(this);

			confirmationButton.onClick.AddListener(OnClickConfirmation);
			cancelButton.onClick.AddListener(OnClickCancel);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			confirmationButton.onClick.RemoveListener(OnClickConfirmation);
			cancelButton.onClick.RemoveListener(OnClickCancel);
		}

		private void OnClickCancel()
		{
			DispatchCallback(false);
			Hide(true);
		}

		private void OnClickConfirmation()
		{
			DispatchCallback(true);
			Hide(true);

			// shopItem is the one stored by the latest Setup, so Setup must run before the player
			// can confirm.
			if (shopItem.RequiredCurrency == RequiredCurrency.Money)
			{
				// Opens Processing Purchase Window
				windowService.Open(WindowID.ProcessingPurchaseWindow);
			}
		}

		/// <summary>
		/// The callback is cleared after it is called, so later clicks or a second button report
		/// nothing more.
		/// </summary>
		private void DispatchCallback(bool value)
		{
			if (callback == null)
			{
				return;
			}

			callback.Invoke(value);
			callback = null;
		}

		public void Setup(ShopItem shopItem, Action<bool> onWindowClosed)
		{
			callback = onWindowClosed;

			titleText.text = shopItem.GetLocalizedTitle();

			for (int i = 0; i < panels.Count; i++)
			{
				BaseConfirmationPopupPanel panel = panels[i];
				panel.Setup(shopItem);
			}

			confirmationText.text = LocalizationKeys.ConfirmPurchaseMessage
				.FormatLocalized(shopItem.GetAmount(), shopItem.GetLocalizedTitle(), shopItem.GetLocalizedPrice());

			// Free items (price 0) hide the cancel button, leaving confirmation as the only
			// choice.
			cancelButton.gameObject.SetActive(shopItem.Price != 0);

			callback = onWindowClosed;
			this.shopItem = shopItem;
		}
	}

	public class ConfirmPurchaseWindow : Window, IOnWindowInitialized
	{
		[SerializeField] private ConfirmPurchasePopup confirmPurchasePopup;

		private static ConfirmPurchaseWindow instance;

		public static void Open(ShopItem shopItem, Action<bool> onWindowClosed)
		{
			// instance is null until OnWindowInitialized has run, so Open is only valid after the
			// window has been initialized.
			instance.confirmPurchasePopup.Setup(shopItem, onWindowClosed);
			instance.Open();
		}

		public void OnWindowInitialized(Window window)
		{
			instance = (ConfirmPurchaseWindow)window;
		}
	}
}
