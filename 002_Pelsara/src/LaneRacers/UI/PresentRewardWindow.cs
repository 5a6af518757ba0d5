/*
 * Presents a queue of rewards one at a time in a window, advancing on each continue click.
 * ShowRewards keeps the full list for later destruction, copies it into a working queue, opens the
 * window and shows the head. Each click drops the head and either shows the next reward or, once
 * the queue is empty, hides the visual, runs the caller's callback, destroys the reward visuals
 * and closes. Showing a reward parents its RewardVisual under one of two anchors, grows it with an
 * elastic tween and starts its own show animation. A static instance, captured when the window
 * system initializes the window, exposes the XP icon anchor and whether the window is active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame.Rewards;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI
{
    public class PresentRewardWindow : Window, IOnWindowInitialized
    {
        /// <summary>
        /// Seconds the reward visual takes to scale from zero to its display size.
        /// </summary>
        public const float MOVE_DURATION = 0.8f;

        [SerializeField]
        private Button continueButton;

        [SerializeField]
        private Transform collectableRewardItemShowTransform;

        [SerializeField]
        private Transform rewardItemShowTransform;

        [SerializeField]
        private DefaultRewardPanel defaultRewardPanel;

        [SerializeField]
        private CollectableRewardPanel collectableRewardPanel;

        [SerializeField]
        private TextMeshProUGUI titTextMesh;

        [SerializeField]
        private Transform floatingXpIconStartTransform;

        private Action rewardsShownAction;
        /// <summary>
        /// Working copy of the list given to ShowRewards; index 0 is the reward on screen, and each
        /// continue click removes it.
        /// </summary>
        private List<Reward> remainingRewards;
        /// <summary>
        /// Visual currently parented and animated by this window, or null once hidden;
        /// HideCurrentReward uses it to stop the previous visual.
        /// </summary>
        private RewardVisual rewardItemInstance;

        /// <summary>
        /// Holds the same list object passed to ShowRewards; DestroyRewards destroys the visuals in
        /// it and then clears it.
        /// </summary>
        private List<Reward> rewards = new List<Reward>();

        /// <summary>
        /// Set in OnWindowInitialized, and the static properties below read it, so they depend on
        /// that call having happened.
        /// </summary>
        private static PresentRewardWindow instance;
        private Reward CurrentReward => remainingRewards[0];

        public static Transform FloatingXpIconStartTransform => instance.floatingXpIconStartTransform;

        public static bool IsPresented => instance.isActiveAndEnabled;

        public override void Initialize()
        {
            base.Initialize();
            // OnDestroy removes every listener from the button, including this one.
            continueButton.onClick.AddListener(OnClickContinue);
        }

        private void OnDestroy()
        {
            continueButton.onClick.RemoveAllListeners();
        }

        private void OnClickContinue()
        {
            // Drops the reward just shown; with rewards A, B, C the first click leaves B, C and
            // shows B, and the third click empties the queue and falls through to teardown.
            remainingRewards.RemoveAt(0);

            if (remainingRewards.Count > 0)
            {
                ShowReward();
                return;
            }

            // Teardown order: hide the last visual before the callback runs, then destroy all
            // visuals and close the window.
            HideCurrentReward();
            InvokeRewardsShownAction();
            DestroyRewards();
            Close(false);
        }

        /// <summary>
        /// Destroys the GameObject of every reward's visual in the stored list, not only the one on
        /// screen, then empties that list.
        /// </summary>
        public void DestroyRewards()
        {
            for (var i = 0; i < rewards.Count; i++)
            {
                Destroy(rewards[i].Instance.gameObject);
            }
            rewards.Clear();
        }

        private void InvokeRewardsShownAction()
        {
            rewardsShownAction?.Invoke();
        }

        private void ShowReward()
        {
            // Stops the tweens and deactivates the previous visual so only one is visible at a
            // time.
            HideCurrentReward();

            titTextMesh.text = CurrentReward.Name;

            // Both panels receive every reward; DefaultRewardPanel activates only for
            // non-collectable rewards and hides itself otherwise.
            defaultRewardPanel.ShowPanel(CurrentReward);
            collectableRewardPanel.ShowPanel(CurrentReward);

            // Currency visuals are filled here with the reward's value, instantly, before being
            // animated in.
            if (CurrentReward.Instance is CurrencyRewardVisual)
            {
                CurrentReward.Instance.Populate(CurrentReward.Value, true);
            }

            AnimateReward();
        }

        private void AnimateReward()
        {
            var claimableReward = CurrentReward as CollectableReward;
            var isCollectableReward = claimableReward != null;
            rewardItemInstance = CurrentReward.Instance;

            // Collectable rewards go under their own anchor, others under the general one; passing
            // false keeps the visual's local offsets relative to the new parent instead of its
            // world position.
            if (isCollectableReward)
            {
                rewardItemInstance.transform.SetParent(collectableRewardItemShowTransform, false);
            }
            else
            {
                rewardItemInstance.transform.SetParent(rewardItemShowTransform, false);
            }

            // Starting from zero makes the elastic tween grow the visual to DisplaySize (500
            // unless overridden) on every axis over MOVE_DURATION.
            rewardItemInstance.transform.localScale = Vector3.zero;

            rewardItemInstance.transform.DOScale(Vector3.one * rewardItemInstance.DisplaySize, MOVE_DURATION).SetEase(Ease.OutElastic);
            rewardItemInstance.PlayShowAnimation();
        }

        private void HideCurrentReward()
        {
            // Nothing has been shown yet, or the visual was already hidden.
            if (rewardItemInstance == null)
            {
                return;
            }

            rewardItemInstance.transform.DOKill();
            rewardItemInstance.gameObject.SetActive(false);
            rewardItemInstance = null;
        }

        /// <summary>
        /// Wraps a single reward in a new list so it goes through the same queue path as several
        /// rewards.
        /// </summary>
        public void ShowReward(Reward reward, Action rewardShownAction)
        {
            var rewards = new List<Reward> { reward };
            ShowRewards(rewards, rewardShownAction);
        }

        public void ShowRewards(List<Reward> rewards, Action rewardsShownAction)
        {
            this.rewards = rewards;
            this.rewardsShownAction = rewardsShownAction;
            // ToList copies, so removing from the queue leaves the caller's list and the rewards
            // field intact for DestroyRewards.
            remainingRewards = rewards.ToList();

            Open();
            ShowReward();
        }

        public void OnWindowInitialized(Window window)
        {
            instance = (PresentRewardWindow)window;
        }
    }
}
