/*
 * The sound effects toggle in settings. The toggle mirrors the saved effects preference, and
 * changing it sets both the preference and the live effects switch to the same value.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using Pelsara.LaneRacers.UI.Widgets;
using Pelsara.LaneRacers.Ui.BasePopups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI.Generic;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations.UI;
using Pelsara.Framework.Core.ServiceLocator;

namespace Pelsara.LaneRacers.UI.Windows.Settings {
    public class FxWidget : BaseToggle
    {
        [Inject] AudioVolumeController audioManager = null;

        protected override void OnToggleValueChanged (bool isOn)
        {
            audioManager.SfxPreferenceEnabled = isOn;
            audioManager.SfxEnabled = isOn;
        }

        protected override void UpdateView()
        {
            // If injection has not run yet, audioManager is null and the toggle is left as it is.
            if (audioManager != null)
            {
                toggle.isOn = audioManager.SfxPreferenceEnabled;
            }
        }
    }
}
