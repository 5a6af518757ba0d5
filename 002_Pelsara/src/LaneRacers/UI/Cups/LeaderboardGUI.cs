/*
 * Fills one leaderboard row for a competitor using the base row helpers. Position, background and
 * qualified state come from its tier position, and points are counted relative to the current
 * tier.
 */
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.UI.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Cups
{
  public class LeaderboardGUI : UI.Windows.PodiumSequence.BaseLeaderboardItemGUI, IItemGUI<Competitor>
  {
    public override void Initialize(Competitor targetCompetitor)
    {
      base.Initialize(targetCompetitor);

      UpdatePosition(targetCompetitor.TierPosition);
      ShowCompetitorInfo(targetCompetitor);
      pointsText.text = string.Format(Localizations.LocalizationKeys.PodiumPoints.Localized, targetCompetitor.GetCurrentTierRelativePoints());
      SetBackgroundPerIndex(targetCompetitor.TierPosition);
      // Qualification uses the same tier-relative points as the displayed text.
      UpdateQualifiedStatus(targetCompetitor.GetCurrentTierRelativePoints());
    }
  }
}
