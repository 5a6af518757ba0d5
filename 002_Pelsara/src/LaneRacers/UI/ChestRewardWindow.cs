/*
 * Opens a chest window for a list of rewards and plays the chest's reveal. ShowRewards stores the
 * list, opens the window, resets the single chest instance and restarts a routine. The routine
 * shakes the chest twice, opens it with 0.3 s pauses between steps, and then starts RevealRewards.
 * RevealRewards flies each reward's instance out of the chest to a randomly chosen target, one
 * after another. After the last flight it opens PresentRewardWindow, and every reward is processed
 * only when that window calls back.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Audio;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.Metagame.Rewards.Chests;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Pelsara.LaneRacers.UI
{
    public class ChestRewardWindow : Window
    {
        [Header("Chest")]
        [SerializeField] private Chest chestPrefab;
        [SerializeField] private Transform chestPivot;

        [Header("Rewards")]
        [SerializeField] private Transform[] rewardTargets;

        private const float REWARD_FLY_DURATION = 0.8f;
        private const float REWARD_SCALE_DURATION = 0.2f;
        private const float REWARD_SCALE = 25f;

        /// <summary>
        /// Index into rewardTargets that moves forward by a random step for each reward.
        /// </summary>
        private int rewardTweenTargetOffset;
        private float rewardTweenDelay;
        private List<Reward> rewards;
        private Chest chestInstance;
        private Routine openChestRoutine;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);

            // The chest is created once under chestPivot and reused. ShowRewards resets it each
            // time instead of creating a new one.
            if (chestInstance == null)
            {
                chestInstance = Instantiate(chestPrefab, chestPivot, false);
            }
        }

        public void ShowRewards(List<Reward> rewards)
        {
            this.rewards = rewards;
            Open();
            chestInstance.Reset();
            // Stopping the earlier routine keeps a second ShowRewards call from running two shake
            // and open sequences on the same chest.
            if (openChestRoutine != null) openChestRoutine.Stop();
            openChestRoutine = Routine.Start(OpenChestEnumerator());
        }

        private IEnumerator OpenChestEnumerator()
        {
            chestInstance.Shake();
            yield return new WaitForSeconds(0.3f);
            chestInstance.Shake();
            yield return new WaitForSeconds(0.3f);
            chestInstance.OpenChest();
            yield return new WaitForSeconds(0.3f);
            RevealRewards();
        }

        private void RevealRewards()
        {
            rewardTweenTargetOffset = Random.Range(0, rewardTargets.Length);
            rewardTweenDelay = 0f;

            for (int i = 0; i < rewards.Count; i++)
            {
                var instance = rewards[i].Instance;
                instance.transform.position = chestPivot.position;
                // Unity's integer Random.Range excludes the maximum, so the step lies between 1
                // and Length - 2. With three or more targets, two rewards in a row therefore never
                // land on the same target. For example, with 4 targets and offset 3, a step of 1
                // or 2 gives target 0 or 1.
                rewardTweenTargetOffset += Random.Range(1, rewardTargets.Length - 1);
                rewardTweenTargetOffset %= rewardTargets.Length;
                var target = rewardTargets[rewardTweenTargetOffset];

                // The CatmullRom path starts at the chest, passes 10 units above it, and ends at
                // the target, which gives an arcing throw.
                var path = new[] { chestPivot.position, chestPivot.position + Vector3.up * 10, target.position };
                instance.transform.DOScale(Vector3.one * REWARD_SCALE, REWARD_SCALE_DURATION).SetDelay(rewardTweenDelay);
                instance.transform.DOPath(path, REWARD_FLY_DURATION, PathType.CatmullRom).SetDelay(rewardTweenDelay);
                // Each reward starts 0.5 s after the previous one. With 3 rewards, the last flight
                // starts at 1.0 s and ends at 1.8 s, and ShowChestRewards runs at 1.5 + 0.8 = 2.3
                // s.
                rewardTweenDelay += 0.5f;
            }

            Routine.WaitForSeconds(this, rewardTweenDelay + REWARD_FLY_DURATION, ShowChestRewards);
        }

        private void ShowChestRewards()
        {
            var window = windowService.Reference.GetWindow<PresentRewardWindow>(WindowID.PresentRewardWindow);
            window.ShowRewards(rewards, OnRewardsShown);
        }

        private void OnRewardsShown()
        {
            // Rewards are processed only after PresentRewardWindow reports that it has finished
            // showing them.
            for (int i = 0; i < rewards.Count; i++)
                rewards[i].Process();
        }
    }
}
