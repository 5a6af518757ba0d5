/*
 * Offers, when a cup ends, to buy the rewards of every challenge the player left uncompleted, paid
 * in hard currency. OnWindowShow must run before a purchase, because it caches the uncompleted
 * challenges and their summed price, and the click handler reuses both. A purchase deducts the
 * price, processes every reward, marks player data dirty and logs an analytics event. Without
 * enough currency a message is shown instead. Either way, and on cancel, the popup closes.
 */
using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Analytics.Events;
using Pelsara.LaneRacers.Metagame.Challenges;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Sheets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI
{
  public class CupEndedPopupWindow : MonoBehaviour, IOnWindowShow
  {
    [Inject]
    private IWindowService windowService;

    [Inject]
    private BasePlayerDataService playerDataService;

    [Inject]
    private CupsService cupsService;

    [Inject]
    private AnalyticsService analyticsService;

    [SerializeField]
    private Button purchaseButton;

    [SerializeField]
    private Button cancelButton;

    [SerializeField]
    private TextMeshProUGUI purchaseAmountText;

    /// <summary>
    /// Cached by OnWindowShow and read back by the purchase handler.
    /// </summary>
    private IEnumerable<Challenge> challenges;
    private int hardCurrencyValue;

    private void Awake()
    {
      ServiceInjector.InjectInto(this);
      purchaseButton.onClick.AddListener(OnPurchaseButtonClick);
      cancelButton.onClick.AddListener(OnCancelButtonClick);
    }

    private void OnDestroy()
    {
      purchaseButton.onClick.RemoveAllListeners();
      cancelButton.onClick.RemoveAllListeners();
    }

    public void OnWindowShow()
    {
      challenges = cupsService.GetUncompletedChallenges();
      // The price is the sum of each challenge's sheet value for its reward config. For example,
      // values 20 and 35 give 55, and no uncompleted challenges give 0.
      hardCurrencyValue = challenges.Select(x => CupRewardValuesSheet.GetValue(x.Config.Reward)).Sum();
      purchaseAmountText.text = hardCurrencyValue.ToString();
    }

    private void OnPurchaseButtonClick()
    {
      if (playerDataService.PlayerData.HardCurrency.HasAmount(hardCurrencyValue))
      {
        playerDataService.PlayerData.HardCurrency.RemoveAmount(hardCurrencyValue);
        // Flattens the rewards of all cached challenges; their count is also reported to
        // analytics.
        var rewards = challenges.SelectMany(x => x.GetRewards()).ToList();
        int rewardsCount = rewards.Count;
        for (int rewardIndex = 0; rewardIndex < rewardsCount; rewardIndex++)
        {
          rewards[rewardIndex].Process();
        }
        
        // Flags the changed currency and reward state for saving.
        playerDataService.SetDirty();

        analyticsService.AddEvent(new PurchaseCupRewardsAnalyticsEvent(rewardsCount, hardCurrencyValue));
      }
      else
      {
        SimplePopupWindow.Show("Insufficient funds...");
      }

      // Runs after both branches, so the popup closes whether or not the purchase went through.
      windowService.Close(WindowID.CupEndWindowPopup);
    }

    private void OnCancelButtonClick()
    {
      windowService.Close(WindowID.CupEndWindowPopup);
    }
  }
}
