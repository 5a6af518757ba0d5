/*
 * A purchase confirmation window reached through a static Open call. Initialization stores the
 * window as the single static instance. Open fills the popup with the item name and snapshot
 * object, then opens the window. Open therefore needs initialization to have run first.
 */
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.UI.Widgets;
using Pelsara.Localizations.UI;
using Pelsara.Localizations;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Windows.SuccessfullPurchase
{
    public class SuccessfulPurchaseWindow : Window, IOnWindowInitialized
    {
        private static SuccessfulPurchaseWindow instance;

        [SerializeField] private SucessfulPurchasePopup succesfulPopup = null;

        void IOnWindowInitialized.OnWindowInitialized(Framework.UserInterface.Window window)
        {
            instance = (SuccessfulPurchaseWindow)window;
        }

        public static void Open(string itemName, GameObject targetSnapshotGameObject)
        {
            instance.succesfulPopup.Setup(itemName, targetSnapshotGameObject);
            instance.Open();
        }
    }
}
