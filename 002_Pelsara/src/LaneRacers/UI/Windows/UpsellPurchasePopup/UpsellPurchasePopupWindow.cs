/*
 * An upsell offer for a shop item, opened through the static Show after initialization has stored
 * the window as the static instance. Setup fills the localized message with the item's title,
 * loads the item's snapshot prefab, and wires the purchase button to OnPurchaseAccepted. The
 * reject button is wired once, in Awake. Either choice hides the popup first and then calls the
 * stored callback: true for accept, false for reject.
 */
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.Ui.BasePopups;
using Pelsara.LaneRacers.UI.Shop;
using Pelsara.LaneRacers.UI.Widgets;
using Pelsara.Localizations;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Windows.UpsellPurchasePopup
{
    public class UpsellPurchasePopupWindow : Window, IOnWindowInitialized
    {
        private static UpsellPurchasePopupWindow instance;

        [SerializeField] private TextMeshProUGUI labelText = null;
        [SerializeField] private SnapshotImage snapshotImage = null;
        [SerializeField] private PurchaseButtonSubPrefab purchaseButtonSubPrefab = null;
        [SerializeField] private Button rejectButton = null;
        [SerializeField] private BasePopup basePopup = null;

        /// <summary>
        /// Replaced on every Show, so only the most recent caller is told the result. It may be
        /// null, in which case both invoke helpers do nothing.
        /// </summary>
        private Action<bool> onWindowClosed;

        private void Awake()
        {
            rejectButton.onClick.AddListener(OnPurchaseRejected);
        }

        private void OnDestroy()
        {
            rejectButton.onClick.RemoveListener(OnPurchaseRejected);
        }

        private void OnPurchaseAccepted()
        {
            CloseWindow();
            InvokeOnPurchaseAccepted();
        }

        private void OnPurchaseRejected()
        {
            CloseWindow();
            InvokeOnPurchaseRejected();
        }

        private void CloseWindow()
        {
            basePopup.Hide();
        }

        private void InvokeOnPurchaseAccepted()
        {
            if (onWindowClosed != null)
            {
                onWindowClosed(true);
            }
        }

        private void InvokeOnPurchaseRejected()
        {
            if (onWindowClosed != null)
            {
                onWindowClosed(false);
            }
        }

        private void Setup(BaseCurrencyShopItem shopItem, Action<bool> onWindowClosed)
        {
            labelText.text = LocalizationKeys.ShopUpsellMessage.FormatLocalized(shopItem.GetLocalizedTitle());
            snapshotImage.Load(shopItem.ShopItemVisual.SnapshotPrefab, true);
            // The purchase button is set up again on every Show, with the new item and this
            // window's accept handler.
            purchaseButtonSubPrefab.Instance.Setup(shopItem, OnPurchaseAccepted);

            this.onWindowClosed = onWindowClosed;
        }

        void IOnWindowInitialized.OnWindowInitialized(Window window)
        {
            instance = (UpsellPurchasePopupWindow)window;
        }

        /// <summary>
        /// Needs OnWindowInitialized to have run first, since it goes through the static instance.
        /// </summary>
        public static void Show(BaseCurrencyShopItem shopItem, Action<bool> onWindowClosed)
        {
            instance.Setup(shopItem, onWindowClosed);
            instance.Open();
        }
    }
}
