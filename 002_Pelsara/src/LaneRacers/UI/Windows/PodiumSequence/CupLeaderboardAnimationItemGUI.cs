/*
 * Shows the cup leaderboard step of the podium sequence: it fills the leaderboard in pre-race
 * order, reveals the cup title and header, and when anyone earned points, adds them and animates
 * the reordering. It is shown only when the player is not qualifying for the next league, has an
 * active cup and has not completed it.
 */
using DG.Tweening;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI.Cups;
using Pelsara.Localizations;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Tween = DG.Tweening.Tween;

namespace Pelsara.LaneRacers.UI.Windows.PodiumSequence
{
    public class CupLeaderboardAnimationItemGUI : BaseAnimationItemGUI
    {
        [Inject] private CompetitionService competitionService;
        [Inject] private CupsService cupsService;

        [SerializeField] private CompetitorCupProgressGUIs competitorCupProgressGUIs;
        [SerializeField] private CupTitleGUISubPrefab cupTitleGUISubPrefab;
        [SerializeField] private GameObject headerGameObject;
        [SerializeField] private TMPro.TextMeshProUGUI leagueText;
        [SerializeField] private TMPro.TextMeshProUGUI pointsGoalText;

        /// <summary>
        /// Set in Setup; it is left false whenever the early return there skips populating the
        /// leaderboard.
        /// </summary>
        private bool needToBeDisplayed;

        public override bool NeedToBeDisplayed => needToBeDisplayed;

        public override bool StayOnScreen => true;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        public override void ResetToHidden()
        {
            competitorCupProgressGUIs.Clear();
            // Hides the title with its animation and clears the rows, so the step starts empty
            // before Setup fills it.
            cupTitleGUISubPrefab.Hide(animated: true);
            headerGameObject.SetActive(false);
        }

        public override void Setup(bool isCupActive, bool isQualifyingForNextLeague, bool willStartQualifyingForNextLeague, bool isCupCompleted)
        {
            // An ongoing qualification takes precedence over this leaderboard step.
            needToBeDisplayed = !isQualifyingForNextLeague;

            if (!cupsService.HasActiveCup() || isCupCompleted)
            {
                needToBeDisplayed = false;
            }

            if (needToBeDisplayed == false)
            {
                return;
            }

            pointsGoalText.text = LocalizationKeys.PodiumPointsGoal.FormatLocalized(playerDataService.PlayerData.CupData.GetRelativeMaxPointsInCurrentTier());
            leagueText.text = playerDataService.PlayerData.CupData.GetCurrentLeagueName();

            List<Competitor> currentCompetitors = competitionService.GetCurrentCompetitors();
            // Rows are added in pre-race order so their laid-out slots match positions 1..n, which
            // the reordering animation later uses as the target slots.
            currentCompetitors.Sort((competitorA, competitorB) => competitorA.CupProgressStep.PositionBeforeRace.CompareTo(competitorB.CupProgressStep.PositionBeforeRace));
            competitorCupProgressGUIs.Populate(currentCompetitors);
        }

        public override void PrepareForAnimation()
        {
            competitorCupProgressGUIs.HideAll();
        }

        public override IEnumerator AnimateInEnumerator()
        {
            cupTitleGUISubPrefab.Show(animated: true);
            // Waits 0.5 s after showing the title, then the header and rows appear and get 2 s to
            // animate in.
            cupTitleGUISubPrefab.Instance.ForceCameraRender();
            yield return new WaitForSeconds(0.5f);

            headerGameObject.SetActive(true);
            competitorCupProgressGUIs.AnimateIn();

            yield return new WaitForSeconds(2f);

            // Without earned points there is nothing to add or reorder, so the rows stay as shown.
            if (competitorCupProgressGUIs.HavePointsToAdd)
            {
                competitorCupProgressGUIs.ShowPointsAdded();
                yield return new WaitForSeconds(1f);
                yield return competitorCupProgressGUIs.ShowPositionChangesEnumerator();
                yield return new WaitForSeconds(1f);
            }

            // Reached after the animations whether or not points were added.
            playerDataService.SetDirty();
        }
    }
}
