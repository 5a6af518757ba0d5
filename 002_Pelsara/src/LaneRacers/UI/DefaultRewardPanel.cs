/*
 * Shows the name and amount of any reward that is not a CollectableReward, and hides itself for
 * collectables. The amount is supplied to the localization component through a handler that
 * returns reward.Value as a string.
 */
using Pelsara.Localizations.UI;
using Pelsara.LaneRacers.Metagame.Rewards;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class DefaultRewardPanel : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI rewardName;
        [SerializeField]
        private TextMeshProLocalization rewardAmount;

        public void ShowPanel(Reward reward)
        {
            var claimableReward = reward as CollectableReward;
            if (claimableReward == null)
            {
                gameObject.SetActive(true);
                rewardName.text = reward.Name;
                rewardAmount.SetParametersHandler(() => new string[] { reward.Value.ToString() });
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
