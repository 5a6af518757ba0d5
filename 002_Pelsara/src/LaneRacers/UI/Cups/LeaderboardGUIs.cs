/*
 * Builds the cup leaderboard panel when it is toggled on: a points-goal line, the league name, and
 * one row per current competitor ordered by tier position. Toggling it off only hides the object
 * and leaves existing rows in place.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI.Generic;
using Pelsara.Localizations;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Cups
{
  public class LeaderboardGUIs : ItemDictionaryGUI<Competitor, LeaderboardGUI>
  {
    [Inject]
    private BasePlayerDataService playerDataService;

    [Inject]
    private CompetitionService competitionService;

    [SerializeField]
    private TextMeshProUGUI pointsGoalText;

    [SerializeField]
    private TextMeshProUGUI leagueText;

    private void Awake()
    {
      ServiceInjector.InjectInto(this);
    }

    private void Populate()
    {
      pointsGoalText.text = LocalizationKeys.PodiumPointsGoal.FormatLocalized(playerDataService.PlayerData.CupData.GetRelativeMaxPointsInCurrentTier());
      leagueText.text = playerDataService.PlayerData.CupData.GetCurrentLeagueName();

      var competitors = competitionService.GetCurrentCompetitors();
      // Sorts ascending in place, so position 1 comes before position 2.
      competitors.Sort((competitorA, competitorB) => competitorA.TierPosition.CompareTo(competitorB.TierPosition));
      Populate(competitors);

      AnimateIn(new LeaderboardGUI[0]);
    }

    public void Toggle(bool isActive)
    {
      gameObject.SetActive(isActive);

      if (isActive)
      {
        Show();
      }
    }

    private void Show()
    {
      Populate();
    }
  }
}
