/*
 * Holds a title text component. A sub-prefab wrapper fills it with a localized title when it is
 * instantiated.
 */
#region

using Pelsara.Framework.SubPrefab;
using Pelsara.Localizations;
using TMPro;
using UnityEngine;

#endregion

namespace Pelsara.LaneRacers.UI
{
    public class UiCollectablesTitle : MonoBehaviour { [SerializeField] public TextMeshProUGUI Text; }
}

namespace Pelsara.LaneRacers.UI
{
    public class UiCollectablesTitleSubPrefab : SubPrefab<UiCollectablesTitle>
    {
        [SerializeField]
        private LocalizationKey titleLocalizationKey;

        /// <summary>
        /// Runs when the sub-prefab is instantiated and writes the localized key into the
        /// instance's Text.
        /// </summary>
        public override void OnInstantiate()
        {
            Instance.Text.text = titleLocalizationKey.Localized;
        }
    }
}
