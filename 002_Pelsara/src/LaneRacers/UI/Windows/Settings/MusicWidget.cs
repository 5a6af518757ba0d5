/*
 * The music toggle in settings. The toggle mirrors the saved music preference, and changing it
 * sets both the preference and the live music switch. It also refreshes in OnEnable, which can run
 * while audioManager is still null; in that case UpdateView leaves the toggle unchanged.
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
    public class MusicWidget : BaseToggle
    {
        [Inject] AudioVolumeController audioManager = null;

        private void OnEnable()
        {
            UpdateView();
        }

        protected override void OnToggleValueChanged (bool isOn)
        {
            audioManager.MusicPreferenceEnabled = isOn;
            audioManager.MusicEnabled = isOn;
        }

        protected override void UpdateView()
        {
            if (audioManager != null)
            {
                toggle.isOn = audioManager.MusicPreferenceEnabled;
            }
        }
    }
}
