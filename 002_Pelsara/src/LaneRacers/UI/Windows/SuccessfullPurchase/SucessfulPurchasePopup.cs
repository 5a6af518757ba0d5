/*
 * Content of the purchase confirmation popup. Setup gives the localized text a handler that
 * supplies the item name as its only parameter, and loads the given object into the snapshot
 * image.
 */
using UnityEngine;
using Pelsara.LaneRacers.UI.Widgets;
using Pelsara.Localizations.UI;
using Pelsara.LaneRacers.Ui.BasePopups;

namespace Pelsara.LaneRacers.UI.Windows.SuccessfullPurchase
{
    public class SucessfulPurchasePopup : BasePopup
    {
        [SerializeField] private SnapshotImage snapshotImage = null;
        [SerializeField] private TextMeshProLocalization confirmationLocalizationText = null;

        public void Setup(string itemName, GameObject targetSnapshopGameObject)
        {
            // The lambda captures itemName, so the text always uses the name passed to the most
            // recent Setup.
            confirmationLocalizationText.SetParametersHandler(() => { return new string[] { itemName }; });
            snapshotImage.Load(targetSnapshopGameObject, true);
        }
    }
}
