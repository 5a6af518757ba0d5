/*
 * Tier progress variant shown only while the player's active cup challenge is unlocked; its title
 * uses the current league name and ignores the tier number.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Pelsara.Localizations;
using DG.Tweening;
using Pelsara.LaneRacers.Metagame.Cups;

namespace Pelsara.LaneRacers.UI.Widgets.TierProgress
{
	public class TierProgressLockedGUI : TierProgressGUIBase
	{
		public override bool NeedsToBeDisplayed
		{
			get
			{
				// With no active challenge there is nothing to show.
				if (TierProgressGUIBase.playerDataService.Reference.PlayerData.CupData.ActiveChallenge == null)
				{
					return false;
				}

				return playerDataService.Reference.PlayerData.CupData.ActiveChallenge.IsUnlocked();
			}
		}

		protected override void SetTitle(int targetCupTier)
		{
			titleText.text = LocalizationKeys.TierProgressLockedTierTitle.FormatLocalized(TierProgressGUIBase.playerDataService.Reference.PlayerData.CupData.GetCurrentLeagueName());
		}

		[ContextMenu("Simulate Setup")]
		public void FakeSetup()
		{
			// Editor context-menu test that fills the slider to 150 of 300, i.e. half, as tier 1.
			float total = 300;
			float initial = 150;

			Setup(1, total, initial);
		}
	}
}
