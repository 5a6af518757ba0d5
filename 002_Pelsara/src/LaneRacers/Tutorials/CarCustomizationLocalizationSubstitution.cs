/*
 * The first time its window is shown after the SeventhReward tutorial is complete, puts the name
 * of the first reward under the TutorialReward7 key into the tutorial button's substitution slot
 * 0, then removes the visuals of all rewards under that key.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.Metagame.Rewards.Tutorial;
using Pelsara.LaneRacers.PlayerSaveData;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pelsara.LaneRacers.Tutorials
{
    public class CarCustomizationLocalizationSubstitution : MonoBehaviour, IOnWindowShow
    {
        [Inject]
        private RewardService rewardService;

        [Inject]
        private TutorialService tutorialService;

        [SerializeField]
        private TutorialButton tutorialButton;

        private bool addedSubstitution;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        public void OnWindowShow()
        {
            // One time only
            if (addedSubstitution) {
                return;
            }
            if(!tutorialService.DidCompleteTutorial(TutorialId.SeventhReward)) {
                return;
            }

            string key = Metagame.Rewards.Tutorial.TutorialReward.TutorialReward7.Reward;
            List<Reward> rewards = rewardService.GetRewards(key);
            // First() requires the reward list for this key to be non-empty.
            tutorialButton.AddSubstitutionString(0, rewards.First().Name);

            // Hide them, they will never show when reaching this stage
            for(int i = 0; i < rewards.Count; i++)
            {
                Reward reward = rewards[i];
                reward.RemoveVisual();
            }
            // Set only after the substitution is made, so showings before the tutorial is complete
            // check again next time.
            addedSubstitution = true;
        }
    }
}
