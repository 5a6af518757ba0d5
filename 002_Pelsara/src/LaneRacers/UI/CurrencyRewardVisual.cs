/*
 * Shows a currency reward as one of three prebuilt objects, picked by amount. Populate stores the
 * amount, and Show turns on the matching object after hiding all three. PlayShowAnimation flips
 * that object, and Close hides everything and clears the selection.
 */
using UnityEngine;
using DG.Tweening;
namespace Pelsara.LaneRacers.UI
{
    public class CurrencyRewardVisual : RewardVisual
    {
        /// <summary>
        /// An amount up to 10 is small, 11 to 50 is medium, and above 50 is large.
        /// </summary>
        private const int SMALL_REWARD_THRESHOLD = 10;
        private const int MEDIUM_REWARD_THRESHOLD = 50;
        [SerializeField] private GameObject smallRewardVisual;
        [SerializeField] private GameObject mediumRewardVisual;
        [SerializeField] private GameObject largeRewardVisual;
        private GameObject selectedRewardVisualObject;

        public override void Populate(int count, bool instant = false)
        {
            // Only the count is stored here, and the visual appears only when Show runs.
            this.count = count;

            if (instant)
                Show(instant);
        }

        public override void Show(bool instant)
        {
            ResetVisuals();

            if (count <= SMALL_REWARD_THRESHOLD)
            {
                selectedRewardVisualObject = smallRewardVisual;

            }
            else if (count > SMALL_REWARD_THRESHOLD && count <= MEDIUM_REWARD_THRESHOLD)
            {
                selectedRewardVisualObject = mediumRewardVisual;
            }
            else if (count > MEDIUM_REWARD_THRESHOLD)
            {
                selectedRewardVisualObject = largeRewardVisual;
            }

            // The three branches cover every int value, so an object is always selected before
            // this line.
            selectedRewardVisualObject.SetActive(true);
        }

        public override void PlayShowAnimation()
        {
            base.PlayShowAnimation();

            // The selection is null when Show has not run since the last Close.
            if (selectedRewardVisualObject == null)
            {
                return;
            }

            // The inner child is flipped at once while the outer object turns half a turn over 0.6
            // s. Close undoes the child flip with ResetLocal.
            selectedRewardVisualObject.transform.GetChild(0).transform.Rotate(Vector3.up, 180f);
            selectedRewardVisualObject.transform.DOLocalRotate(180 * Vector3.up, 0.6f);
        }

        private void ResetVisuals()
        {
            smallRewardVisual.SetActive(false);
            mediumRewardVisual.SetActive(false);
            largeRewardVisual.SetActive(false);
        }

        public override void Close()
        {
            ResetVisuals();

            if (selectedRewardVisualObject != null)
            {
                selectedRewardVisualObject.transform.GetChild(0).ResetLocal();
            }

            selectedRewardVisualObject = null;
       
        }
    }
}
