/*
 * Fills the cup start popup with the time left in the cup and previews of up to three prizes,
 * taken from the player's saved tier challenges. OnWindowShow writes the countdown text, then the
 * two minor prize previews, then the grand prize preview. Each preview shows the reward of a
 * tier's last challenge. Joining the cup only closes the popup. Once the popup is shown, it sets
 * the title's tier widget with index -1.
 */
using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI.Cups;
using Pelsara.LaneRacers.UI.Widgets;
using TMPro;
using Pelsara.Localizations;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
  public class CupStartPopupWindow : MonoBehaviour, IOnWindowShow, IOnWindowShown 
  {
    [Inject]
    private IWindowService windowService;

    [Inject]
    private CupsService cupsService;

    [Inject]
    private BasePlayerDataService playerDataService;

    [Inject]
    private RewardService rewardService;

    [SerializeField]
    private ButtonSubPrefab joinCupButton;

    [SerializeField]
    private TextMeshProUGUI timeLeftText;

    [SerializeField]
    private SnapshotImage[] minorPrizes;

    [SerializeField]
    private SnapshotImage grandPrize;

    [SerializeField]
    private CupTitleGUISubPrefab cupTitleGuiSubPrefab;

    private void Awake()
    {
      ServiceInjector.InjectInto(this);
      joinCupButton.Instance.OnClickEvent += OnTapJoinCup;
    }

    private void OnDestroy()
    {
      joinCupButton.Instance.OnClickEvent -= OnTapJoinCup;
    }

    private void OnTapJoinCup()
    {
      windowService.Close(WindowID.CupStartWindowPopup);
    }

    public void OnWindowShow()
    {
      // Days and Hours are the whole days and the leftover hours, so 2 days 5 hours 40 minutes
      // shows as 2 and 5.
      var timeLeft = playerDataService.PlayerData.CupData.EndDate.Subtract(DateTime.Now);
      timeLeftText.text = LocalizationKeys.CupTimeLeft.FormatLocalized(timeLeft.Days, timeLeft.Hours);

      SetMinorPrizes();
      SetGrandPrize();
    }

    /// <summary>
    /// Needs at least two entries in minorPrizes.
    /// </summary>
    private void SetMinorPrizes()
    {
      var tierChallenges = playerDataService.PlayerData.CupData.TierChallenges;
      // Previews come from fixed tier indices 4 and 9; a prize whose tier is missing is hidden.
      if (tierChallenges.Count < 5)
      {
        minorPrizes[0].gameObject.SetActive(false);
      }
      else
      {
        CreatePreview(minorPrizes[0], tierChallenges[4]);
      }
      if (tierChallenges.Count < 10)
      {
        minorPrizes[1].gameObject.SetActive(false);
      }
      else
      {
        CreatePreview(minorPrizes[1], tierChallenges[9]);
      }
    }

    private void SetGrandPrize()
    {
      // The list must not be empty here; with 12 tiers, index 11 is used.
      var tierChallenges = playerDataService.PlayerData.CupData.TierChallenges;
      var targetTierChallenge = tierChallenges[tierChallenges.Count - 1]; // Last tier, last challenge
      CreatePreview(grandPrize, targetTierChallenge);
    }

    /// <summary>
    /// Previews the last challenge of the given tier. A chest challenge loads the shared chest
    /// prefab; any other challenge shows the preselected item of its first reward, so it needs at
    /// least one reward.
    /// </summary>
    private void CreatePreview(SnapshotImage snapshotImage, TierChallenges tierChallenges)
    {
      var challenges = tierChallenges.Challenges;
      var challenge = challenges[challenges.Count - 1];
      var rewards = challenge.GetRewards();
      if (challenge.IsChest())
      {
        snapshotImage.Load(rewardService.ChestPrefab, true);
      }
      else
      {
        rewards[0].PreselectedItem.CreatePreview(snapshotImage);  
      }
    }

    public void OnWindowShown()
    {
      // Passes -1 to the title's tier widget, which turns the index into a league ID through the
      // player's cup data.
      cupTitleGuiSubPrefab.Instance.CupTierGuiSubPrefab.Instance.SetTier(-1);
    }
  }
}
