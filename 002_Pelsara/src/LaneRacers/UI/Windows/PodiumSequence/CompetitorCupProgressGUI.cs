/*
 * Leaderboard row showing one competitor's cup progress over a race. Initialize shows the pre-race
 * position and previous plus earned points, hides both position-change arrows, and sets
 * qualification from the previous points. AddEarnedPointsToTotalPoints counts the earned points
 * into the total one every 0.1 s, then shows the final points, gives AI competitors their earned
 * flags and rechecks qualification. UpdatePositionDifferenceIcon shows an up or down arrow from
 * the sign of the position difference.
 */
using System.Collections;
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.UI.Generic;
using Pelsara.Localizations;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Windows.PodiumSequence
{
	public class CompetitorCupProgressGUI : BaseLeaderboardItemGUI, IItemGUI<Competitor>
	{
		[SerializeField] private GameObject positionIncreasedGameObject;
		[SerializeField] private GameObject positionDecreasedGameObject;
		private CompetitorCupProgress competitorCupProgress;

		public CompetitorCupProgress CompetitorCupProgress => competitorCupProgress;

		public override void Initialize(Competitor targetItem)
		{
			base.Initialize(targetItem);

			competitorCupProgress = competitor.CupProgressStep;

			UpdatePosition(competitorCupProgress.PositionBeforeRace);
			ShowCompetitorInfo(competitor);
			pointsText.text = string.Format(LocalizationKeys.PodiumLeaderboardPoints.Localized, competitorCupProgress.PreviousPoints, competitorCupProgress.EarnedPoints);
			positionDecreasedGameObject.SetActive(false);
			positionIncreasedGameObject.SetActive(false);

			// Row styling follows the pre-race position, so the alternating background matches
			// where the row starts.
			SetBackgroundPerIndex(competitorCupProgress.PositionBeforeRace);
			UpdateQualifiedStatus(competitorCupProgress.PreviousPoints);
		}

		public void AddEarnedPointsToTotalPoints()
		{
			Routine.Start(AddEarnedPointsEnumerator(), this);
		}

		private IEnumerator AddEarnedPointsEnumerator()
		{
			// Trace: previous 10 and earned 3 show 11/3, 12/2, 13/1, one every 0.1 s, then the
			// final total; with 0 earned the loop is skipped and the final total appears at once.
			int earnedPointsCount = competitorCupProgress.EarnedPoints;
			int pointsCount = 1;

			while (earnedPointsCount > 0)
			{
				pointsText.text = string.Format(LocalizationKeys.PodiumLeaderboardPoints.Localized, competitorCupProgress.PreviousPoints + pointsCount, earnedPointsCount);

				earnedPointsCount--;
				pointsCount++;

				yield return new WaitForSeconds(0.1f);
			}

			pointsText.text = string.Format(LocalizationKeys.PodiumPoints.Localized, competitorCupProgress.FinalPoints);
			AddFlags();
			UpdateQualifiedStatus(competitorCupProgress.FinalPoints);
		}

		private void AddFlags()
		{
			AICompetitor opponentRacer = competitor as AICompetitor;

			if (opponentRacer != null)
			{
				// Only AI competitors receive flags here; a player row gets none from this method.
				opponentRacer.AddFlags(competitorCupProgress.EarnedPoints);
			}
		}

		public void UpdatePositionDifferenceIcon()
		{
			// A positive difference shows the increase arrow, a negative one the decrease arrow,
			// and zero hides both.
			if (competitorCupProgress.PositionDifference == 0)
			{
				positionDecreasedGameObject.SetActive(false);
				positionIncreasedGameObject.SetActive(false);
			}

			else if (competitorCupProgress.PositionDifference > 0)
			{
				positionDecreasedGameObject.SetActive(false);
				positionIncreasedGameObject.SetActive(true);
			}

			else if (competitorCupProgress.PositionDifference < 0)
			{
				positionDecreasedGameObject.SetActive(true);
				positionIncreasedGameObject.SetActive(false);
			}
		}

		public void ToggleShadown(bool isOn)
		{
			backgroundShadowImage.gameObject.SetActive(isOn);
		}
	}
}
