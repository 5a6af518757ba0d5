/*
 * Shows a stat as a filled slider, with a second slider that previews another value behind it.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;
using UnityEngine.UI;
using Pelsara.LaneRacers.EventTracking;

namespace Pelsara.LaneRacers.UI
{
    public class VehicleStatSlider : MonoBehaviour
    {
        [SerializeField] private Slider slider;
        [SerializeField] private Slider previewSlider;

        /// <summary>
        /// UpdateView
        /// </summary>
        public void UpdateView(VehicleConfig config, float progress)
        {
            this.slider.value = progress;
            
            SetPreviewProgress(0);
        }

        public void SetPreviewProgress(float progress)
        {
            // Zero, or a value approximately equal to the current one, hides the preview, so
            // passing 0 clears it.
            if (progress < float.Epsilon || Mathf.Approximately(slider.value, progress))
            {
                this.previewSlider.gameObject.SetActive(false);
                return;
            }
            
            this.previewSlider.gameObject.SetActive(true);
            // Offset by 0.06, so a preview of 0.5 sets the preview slider to 0.56.
            this.previewSlider.value = progress + 0.06f;
        }
    }
}
