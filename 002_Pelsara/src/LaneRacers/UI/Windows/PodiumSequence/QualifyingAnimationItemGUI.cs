/*
 * Runs the qualifying step while the player is already qualifying for the next league: it shows
 * the cup title and challenge panel, and once the challenge is done, walks the player through the
 * completion window, the rewards, and a tier-completed window when the tier changed. Each window
 * is awaited until hidden before the next one opens, so they appear strictly one after another.
 * When the challenge is not done, the step only shows the panel. It does not stay on screen.
 */
using DG.Tweening;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.UI.Cups;
using Pelsara.LaneRacers.UI.Widgets;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Windows.PodiumSequence
{
    public class QualifyingAnimationItemGUI : BaseAnimationItemGUI
    {
        [Inject] private CupsService cupsService;
        [Inject] private PlayerLevelService playerLevelService;
        [SerializeField] private Transform contentTransform;
        [SerializeField] private QualifyingChallengeGUI qualifyingChallengeGUI;
        [SerializeField] private CupTitleGUISubPrefab cupTitleGUISubPrefab;
        [SerializeField] private GameObject shadeGameObject;
        [SerializeField] private TMPro.TextMeshProUGUI leagueText;

        private bool needTobeDisplayed;

        public override bool NeedToBeDisplayed => needTobeDisplayed;
        public override bool StayOnScreen => false;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        public override void ResetToHidden()
        {
            shadeGameObject.SetActive(false);
            cupTitleGUISubPrefab.Hide(animated: true);
            // Zero scale is the start value for the scale-in in AnimateInEnumerator.
            contentTransform.transform.localScale = Vector3.zero;
        }

        public override void Setup(bool isCupActive, bool isQualifyingForNextLeague, bool willStartQualifyingForNextLeague, bool isCupCompleted)
        {
            // The league text below is set even when the step is not displayed.
            needTobeDisplayed = isQualifyingForNextLeague && willStartQualifyingForNextLeague == false;
            leagueText.text = playerDataService.PlayerData.CupData.GetCurrentLeagueNumericDisplay();

            if (needTobeDisplayed == false)
            {
                return;
            }

            qualifyingChallengeGUI.Setup();
        }

        public override void PrepareForAnimation()
        {
            ResetToHidden();
        }

        public override IEnumerator AnimateInEnumerator()
        {
            cupTitleGUISubPrefab.Show(animated:true);
            contentTransform.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
            Metagame.Challenges.Challenge activeChallenge = playerDataService.PlayerData.CupData.ActiveChallenge;
            yield return new WaitForSeconds(1f);

            // Qualifying
            if (activeChallenge.IsDone())
            {
                IWindow challengeCompleteWindow = WindowID.ChallengeCompleteWindow.GetWindow();
                challengeCompleteWindow.Open();
                yield return challengeCompleteWindow.WaitForHidden();

                // Rewards are fetched once for display and again for processing; processing
                // happens only after the reward window has closed.
                List<Reward> rewards = activeChallenge.GetRewards();
                PresentRewardWindow presentRewardsWindow = WindowID.PresentRewardWindow.GetWindow<PresentRewardWindow>();
                presentRewardsWindow.ShowRewards(rewards, null);
                yield return presentRewardsWindow.WaitForHidden();

                rewards = activeChallenge.GetRewards();
                // Level before processing, compared afterwards to detect a level-up caused by the
                // rewards.
                int oldPlayerLevel = playerLevelService.CurrentLevel;
                for (int j = 0; j < rewards.Count; j++)
                {
                    Reward reward = rewards[j];
                    reward.Process();
                    reward.RemoveVisual();
                }

                // On a level-up it waits for the chest reward window and then the reward window
                // again to close before moving on.
                if (playerLevelService.CurrentLevel != oldPlayerLevel)
                {
                    IWindow chestWindow = WindowID.ChestRewardWindow.GetWindow();
                    yield return chestWindow.WaitForHidden();
                    yield return presentRewardsWindow.WaitForHidden();
                }
                
                // Tier is compared before and after moving to the next challenge; only an actual
                // tier change, with the cup still running, shows the tier-completed window.
                int oldTier = playerDataService.PlayerData.CupData.Tier;
                cupsService.GoToNextChallenge();
                int newTier = playerDataService.PlayerData.CupData.Tier;

                if (oldTier == newTier)
                {
                    yield break;
                }
                if (cupsService.CupCompleted)
                {
                    yield break;
                }

                IWindow window = WindowID.TierCompletedWindow.GetWindow();
                window.Open();
                yield return window.WaitForHidden();
            }
        }
    }
}
