/*
 * Marks every tutorial as done and grants the rewards of tutorials not yet completed. The work is
 * in a static method that takes its services as arguments, so code holding its own service
 * instances can call it; the tweak action passes the ones resolved here.
 */
using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.Framework.TweakPanel;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.Metagame.Rewards.Tutorial;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Tutorials;
using UnityEngine;

namespace Pelsara.LaneRacers.Tweaking
{
    [TweakableClass("General")]
    public class TutorialTweaks : MonoBehaviour
    {
		private ServiceReference<BasePlayerDataService> playerDataServiceReference;
		private BasePlayerDataService playerDataService => this.playerDataServiceReference.Reference;

		private ServiceReference<TutorialService> tutorialServiceReference;
		private TutorialService tutorialService => this.tutorialServiceReference.Reference;

		private ServiceReference<RewardService> rewardsServiceReference;
		private RewardService rewardService => this.rewardsServiceReference.Reference;

        [TweakAction]
        private void CompleteTutorial()
        {
            CompleteTutorialInternal(tutorialService, rewardService, playerDataService);
        }

        internal static void CompleteTutorialInternal(TutorialService tutorialService,
                                                      RewardService rewardService,
                                                      BasePlayerDataService playerDataService)
        {
            Enum<TutorialReward> values = Enum<TutorialReward>.Values;

            for (int i = 0; i < values.Count; i++)
            {
                TutorialReward reward = values[i];

                // Rewards are granted before the tutorials are marked complete below; in the
                // reverse order this check would skip every reward.
                if (tutorialService.DidCompleteTutorial(reward.TutorialId))
                {
                    continue;
                }

                System.Collections.Generic.List<Reward> rewards = rewardService.GetRewards(reward.Reward);

                for (int j = 0; j < rewards.Count; j++)
                {
                    Reward rewardData = rewards[j];
                    // Process is followed at once by RemoveVisual for each reward, and no reward
                    // window is opened here.
                    rewardData.Process();
                    rewardData.RemoveVisual();
                }
            }

            // Covers every declared TutorialId, including ids that have no TutorialReward entry.
            Array tutorialIds = System.Enum.GetValues(typeof(TutorialId));

            for (int k = 0; k < tutorialIds.Length; k++)
            {
                TutorialId tutorialId = (TutorialId) tutorialIds.GetValue(k);
                tutorialService.CompleteTutorial(tutorialId);
            }

            // Overwrites the completed race count with 10 instead of adding to it.
            playerDataService.PlayerData.CompletedRaces = 10;
            playerDataService.SetDirty();
        }
    }

}
