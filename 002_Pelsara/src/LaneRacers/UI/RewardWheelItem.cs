/*
 * Hosts one reward's visual in a wheel slot and keeps it upright while the wheel turns. Setup
 * places the visual, fills it instantly with the reward value and records a TensionIndex, which
 * RewardsWheel uses to choose spin audio, animation and wait time.
 */
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.Metagame.Rewards;
using DG.Tweening;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class RewardWheelItem : MonoBehaviour
    {

        private Reward reward;

        public int TensionIndex { get; private set; }

        public void Setup(Reward reward)
        {
            this.reward = reward;

            reward.Instance.ShowAt(transform);

            if (reward.Instance is CardRewardVisual cardRewardInstance)
            {
                cardRewardInstance.SetVisuals();
            }

            // Collectables take their rarity order as tension; every other reward uses 0.
            if (reward is CollectableReward)
            {
                TensionIndex = reward.Rarity.Order;
            }
            else
            {
                TensionIndex = 0;
            }

            SetAmount(reward.Value);

        }

        public void Reset()
        {
            transform.DOKill();
            transform.localPosition = Vector3.zero;
        }

        public void SetAmount(int amount)
        {
            reward.Instance.Populate(amount);
            reward.Instance.Show(true);
        }

        public void UpdateMotionBlurValue(float value)
        {
            reward.Instance.SetMotionBlurValue(value);

        }

        private void LateUpdate()
        {
            // Resets orientation every frame after animation so the wheel's rotation does not tilt
            // the visual.
            transform.up = Vector3.up;
        }

    }
}
