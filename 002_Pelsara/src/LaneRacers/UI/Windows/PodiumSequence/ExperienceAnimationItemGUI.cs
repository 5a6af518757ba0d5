/*
 * Shows the race XP reward: Setup reads the race XP and works out whether it will level the player
 * up, and the animation pops in the XP icon, adds the XP with an animated counter, and on a
 * level-up waits for the reward window to come and go. It stays on screen after animating in; its
 * AnimateOutEnumerator scales it back down.
 */
using DG.Tweening;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.Localizations;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Windows.PodiumSequence
{
    public class ExperienceAnimationItemGUI : BaseAnimationItemGUI
    {
        [Inject] private PlayerLevelService playerLevelService;
        [Inject] private BasePlayerDataService playerDataService;
        [Inject] private IWindowService windowService;
        [Inject] private CompetitionService competitionService;

        [SerializeField] private Image experienceImage;
        [SerializeField] private TMPro.TextMeshProUGUI amountText;
        [SerializeField] private Image glowEffect;

        /// <summary>
        /// XP earned in the race, read once in Setup and used both for the label and for the amount
        /// added.
        /// </summary>
        private int finalXPCount;
        /// <summary>
        /// Has to be computed before AnimatedAddAmount adds the XP in AnimateInEnumerator,
        /// otherwise the level-up check would see the already-raised total.
        /// </summary>
        private bool needToWaitForPlayerLevelUpWindow;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        public override void PrepareForAnimation()
        {
            ResetToHidden();
        }

        public override void ResetToHidden()
        {
            experienceImage.transform.localScale = Vector3.zero;
            // Zero scale and zero glow alpha are the start values the tweens animate from.
            glowEffect.SetAlpha(0);
        }

        public override void Setup(bool isCupActive, bool isQualifyingForNextLeague, bool willStartQualifyingForNextLeague, bool isCupCompleted)
        {
            finalXPCount = competitionService.GetRaceXp();
            needToWaitForPlayerLevelUpWindow = playerLevelService.WillPlayerLevelUp(finalXPCount);
            amountText.text = LocalizationKeys.PodiumXPGain.FormatLocalized(finalXPCount);
        }

        public override bool StayOnScreen => true;

        public override IEnumerator AnimateInEnumerator()
        {
            glowEffect.DOFade(1f, 0.3f);
            experienceImage.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.5f);
            // The add starts only after the 0.5 s scale-in, and the following 0.7 s wait gives the
            // counter time to run.
            playerDataService.PlayerData.PlayerXp.AnimatedAddAmount(finalXPCount, experienceImage.gameObject);
            yield return new WaitForSeconds(0.7f);

            if (needToWaitForPlayerLevelUpWindow)
            {
                // Waits for the reward window to appear and then to close, so the next podium step
                // does not start over it.
                Window window = (Window)WindowID.PresentRewardWindow.GetWindow();
                yield return window.WaitForShown();
                yield return window.WaitForHidden();
            }
        }

        public override IEnumerator AnimateOutEnumerator()
        {
            glowEffect.DOFade(0f, 0.3f);
            experienceImage.transform.DOScale(0f, 0.5f).SetEase(Ease.OutBack);
            // Starts both tweens and returns at once instead of waiting for them to finish.
            yield break;
        }
    }
}
