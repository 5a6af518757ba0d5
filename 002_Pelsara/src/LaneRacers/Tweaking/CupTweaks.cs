/*
 * Offers tweak-panel actions that edit the saved cup progress directly: adding flags, creating or
 * completing a cup, unlocking, resetting or skipping challenges, and granting rewards. The
 * injected fields are filled in Awake, so the actions need Awake to have run first. Most actions
 * change CupData through the player data service or CupsService and then call SetDirty so the
 * change is saved. UnlockAllRewards handles one reward key at a time and waits for the reward
 * window to report completion before moving to the next key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.TweakPanel;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI;
using Pelsara.Framework.UserInterface;
using UnityEngine;

namespace Pelsara.LaneRacers.Tweaking
{
    [TweakableClass("General")]
    public class CupTweaks : MonoBehaviour
    {
        [Inject] private BasePlayerDataService playerDataService = default;

        /// <summary>
        /// Evaluated on every access rather than cached, so each action reads the cup data the
        /// service currently holds.
        /// </summary>
        private CupData CupData => playerDataService.PlayerData.CupData;

        [Inject] private CupsService cupsService = default;

		private ServiceReference<RewardService> rewardServiceReference;
		private RewardService RewardService => this.rewardServiceReference.Reference;

        private ServiceReference<WindowManager> windowManagerReference;
		private WindowManager WindowManager => this.windowManagerReference.Reference;


        private void Awake()
        {
            // Fills the [Inject] fields that every action below reads; until this runs they hold
            // their default values.
            ServiceInjector.InjectInto(this);
        }

        [TweakAction]
        private void AddFiveFlags()
        {
            CupData.FlagsCollected.AddAmount(5);

        }

        [TweakAction]
        private void ResetCup()
        {
            cupsService.CreateNewCup();
            playerDataService.SetDirty();
            Debug.Log("[CupTweaks] Created new cup");
        }

        [TweakAction]
        private void CompleteCup()
        {
            playerDataService.PlayerData.CupData.State = CupStates.Completed;
            playerDataService.SetDirty();

            Debug.Log("[CupTweaks] Cup completed");
        }

        [TweakAction]
        private void UnlockChallenge()
        {
            // The gap between the active challenge's threshold and the flags already held; e.g. a
            // threshold of 12 with 9 collected adds 3, bringing the count exactly to the
            // threshold.
            int missingFlags = CupData.ActiveChallenge.FlagsToUnlock - CupData.FlagsCollected.Amount;
            CupData.FlagsCollected.AddAmount(missingFlags);

            playerDataService.SetDirty();

            Debug.Log("[CupTweaks] Unlocked challenge");
        }

        [TweakAction]
        private void ResetChallenge()
        {
            Metagame.Challenges.Challenge challenge = CupData.ActiveChallenge;
            int globalIndex = challenge.GlobalIndex;
            // Looks up the config record by the challenge's global index and builds a fresh
            // challenge from it, replacing the slot at ChallengeIndex in the current tier's list
            // and so discarding the old challenge's progress.
            ICupChallengeConfigRecord cupConfigRecord = CupData.Config.CupConfig.Records[globalIndex];
            CupData.CurrentTierChallenges[CupData.ChallengeIndex] = cupConfigRecord.Challenge.GetChallenge(cupConfigRecord);
            Debug.Log("[CupTweaks] Challenge reset");
        }

        [TweakAction]
        private void GotoNextChallenge()
        {
            Metagame.Challenges.Challenge challenge = CupData.ActiveChallenge;
            int flagsThreshold = challenge.FlagsToUnlock;

            // Only raises the count; a player already above the threshold keeps the extra flags.
            if (CupData.FlagsCollected.Amount < flagsThreshold)
            {
                CupData.FlagsCollected.SetAmount(flagsThreshold);
            }

            // The flags are topped up before the service advances, so the cup holds at least the
            // active challenge's threshold when it moves on.
            cupsService.GoToNextChallenge();
            playerDataService.SetDirty();

            Debug.Log("[CupTweaks] Progressed to next challenge");
        }

        [TweakAction]
        private void GiveChallengeRewards()
        {
            List<Metagame.Rewards.Reward> rewards = CupData.ActiveChallenge.GetRewards();

            // Each reward is processed directly, with no reward window shown.
            for (int i = 0; i < rewards.Count; i++)
            {
                var reward = rewards[i];
                reward.Process();
            }

            playerDataService.SetDirty();

            Debug.LogFormat("[CupTweaks] Awarded {0} rewards", rewards.Count);
        }

        [TweakAction]
        private void GotoNextTier()
        {
            // The list is captured once; each entry equal to the active challenge triggers
            // GotoNextChallenge, and if that advance makes a later entry active, it matches on a
            // later pass too, so the loop can step forward several challenges.
            List<Metagame.Challenges.Challenge> tierChallenges = CupData.CurrentTierChallenges;

            for (int i = 0; i < tierChallenges.Count; i++)
            {
                var challenge = tierChallenges[i];

                if (challenge != CupData.ActiveChallenge)
                {
                    continue;
                }

                GotoNextChallenge();
            }

            Debug.Log("[CupTweaks] Progressed to next tier");
        }

        [TweakAction]
        private void GotoLastChallenge()
        {
            int currentTier = CupData.Tier;
            List<TierChallenges> tierChallenges = CupData.TierChallenges;
            int flags = 0;

            // Runs from the current tier up to the second-to-last tier, advancing once per tier
            // and keeping the threshold of the first challenge of the last tier visited. E.g. tier
            // 1 of 4 tiers: i = 1 and 2, two advances, flags =
            // tierChallenges[2].Challenges[0].FlagsToUnlock. If the loop does not run, flags stays
            // 0.
            for (int i = currentTier; i < tierChallenges.Count - 1; i++)
            {
                cupsService.GoToNextChallenge();

                var tierConfigChallenges = tierChallenges[i];
                Metagame.Challenges.Challenge challenge = tierConfigChallenges.Challenges[0];
                flags = challenge.FlagsToUnlock;
            }

            playerDataService.PlayerData.CupData.FlagsCollected.SetAmount(flags);
            playerDataService.SetDirty();
        }

        [TweakAction]
        private void UnlockAllRewards()
        {
            // One reward key per tier, taken from the first challenge's config; the list is built
            // fresh because the helper consumes it.
            List<string> keys = CupData.TierChallenges.Select(x => x.Challenges.First().Config.Reward).ToList();
            UnlockAllRewardsInternal(keys);
        }

        /// <summary>
        /// Treats the keys as a queue: takes the first key, processes its rewards, shows them in
        /// the reward window, and when the window reports completion waits five frames before
        /// recursing on the rest. The chain ends on a null or empty list.
        /// </summary>
        private void UnlockAllRewardsInternal(List<string> keys)
        {
            if (keys == null)
            {
                return;
            }

            if (keys.Count == 0)
            {
                return;
            }

            string key = keys[0];
            // Removed before the window opens, so the callback only sees the keys still to handle.
            keys.RemoveAt(0);
            var rewards = RewardService.GetRewards(key);

            for (int i = 0; i < rewards.Count; i++)
            {
                Reward reward = rewards[i];
                reward.Process();
            }

            var window = WindowID.PresentRewardWindow.GetWindow<PresentRewardWindow>();
            window.ShowRewards(rewards, () =>
            {
                Routine.WaitForNumberOfFrames(5, () =>
                {
                    UnlockAllRewardsInternal(keys);
                });
            });
        }
    }

}
