/*
 * Shows the finishing position engraved on the rewards wheel: the number with its localized
 * ordinal suffix, plus a material property set chosen by rank.
 */
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Graphics;
using Pelsara.LaneRacers.Misc;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Rewards.RewardsWindow
{
    public class RewardsWheelFinishPosition : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI positionText;

        [SerializeField]
        private TextMeshProUGUI ordinalText;

        [Header("Material Properties")]
        [SerializeField]
        private CanvasMaterialProperties materialProperties;

        [SerializeField]
        private MaterialPropertyCollection goldWheelProperties;

        [SerializeField]
        private MaterialPropertyCollection silverWheelProperties;

        [SerializeField]
        private MaterialPropertyCollection bronzeWheelproperties;

        public void Setup(int position)
        {
            UpdateTextMeshPro(position);

            // Position 1 uses the gold properties and 2 the silver; any other value, including 0
            // or anything above 2, falls back to bronze, matching the wheel type mapping in
            // RewardsWheel.
            switch (position)
            {
                case 1:
                    materialProperties.Add(goldWheelProperties, true);
                    break;
                case 2:
                    materialProperties.Add(silverWheelProperties, true);
                    break;
                default:
                    materialProperties.Add(bronzeWheelproperties, true);
                    break;
            }
        }

        private void UpdateTextMeshPro(int position)
        {
            positionText.text = position.ToString();
            // The suffix comes from LocalizationHelper for the same number, so the two texts
            // always describe one position.
            ordinalText.text = LocalizationHelper.GetPositionSuffix(position);
        }
    }
}
