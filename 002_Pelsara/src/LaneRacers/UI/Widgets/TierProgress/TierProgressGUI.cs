/*
 * Tier-progress panel shown only while a cup is active and its active challenge is not unlocked.
 * The title comes from the league at the target tier, and the label shows rounded progress as "x /
 * max".
 */
using System;
using Pelsara.LaneRacers.Database.Leagues;
using Pelsara.LaneRacers.UI.Widgets;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Widgets.TierProgress
{
    public class TierProgressGUI : TierProgressGUIBase
    {
        [SerializeField] private TextMeshProUGUI progressText;

        public override bool NeedsToBeDisplayed
        {
            get
            {
                if (cupsService.Reference.HasActiveCup() &&
                    !playerDataService.Reference.PlayerData.CupData.ActiveChallenge.IsUnlocked())
                {
                    return true;
                }

                return false;
            }
        }

        [ContextMenu("Simulate Setup")]
        public void FakeSetup()
        {
            // The int overload of Range excludes the maximum, so totalValue is 150 to 299. The
            // current value is a float in 0..totalValue, and the tier is 2.
            var totalValue = UnityEngine.Random.Range(150, 300);
            var currentValue = UnityEngine.Random.Range(0.0f, totalValue);
            Setup(2, totalValue, currentValue);
        }

        protected override void SetTitle(int targetCupTier)
        {
            var leagueID = playerDataService.Reference.PlayerData.CupData.GetLeagueIDByIndex(targetCupTier);
            titleText.text = leagueID.LocalizatedName;
        }

        public override void OnValueUpdated(float value)
        {
            base.OnValueUpdated(value);
            var maxInt = Mathf.RoundToInt(totalValue);
            // For example, totalValue 150 and value 37.6 give "38 / 150".
            progressText.text = string.Format("{0} / {1}", Mathf.Clamp(Mathf.Round(value), 0.0f, maxInt), maxInt);
        }
    }
}
