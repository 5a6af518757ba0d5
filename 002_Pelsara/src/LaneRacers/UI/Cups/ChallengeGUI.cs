/*
 * Draws one challenge slot in the cup's challenge row, choosing a completed, active or locked
 * background from the challenge's state and the player's cup data.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Metagame.Challenges;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Cups
{
  public class ChallengeGUI : MonoBehaviour, IItemGUI<Challenge>
  {
    [SerializeField]
    private Image background;

    [SerializeField]
    private Image icon;

    [SerializeField]
    private Text text;

    [SerializeField]
    private Sprite challengeCompleted;

    [SerializeField]
    private Sprite challengeActive;

    [SerializeField]
    private Sprite challengeLocked;

    private ServiceReference<BasePlayerDataService> playerDataServiceReference = new ServiceReference<BasePlayerDataService>();

    public void Initialize(Challenge targetItem)
    {
      var playerDataService = playerDataServiceReference.Reference;

      var isUnlocked = targetItem.IsUnlocked();
      var isDone = targetItem.IsDone();

      // Icon and number are hidden first, so a reused slot never keeps the extras of an earlier
      // state.
      icon.preserveAspect = true;
      icon.gameObject.SetActive(false);
      text.gameObject.SetActive(false);

      // A done challenge counts as completed only while it is unlocked; otherwise it falls through
      // to the active and locked checks.
      if (isDone && isUnlocked)
      {
        background.sprite = challengeCompleted;
      }
      else if (targetItem == playerDataService.PlayerData.CupData.ActiveChallenge)
      {
        // Reached when this slot holds the cup's active challenge, compared by reference.
        background.sprite = challengeActive;
        icon.gameObject.SetActive(true);
        icon.sprite = targetItem.Config.Challenge.Icon;
      }
      else
      {
        background.sprite = challengeLocked;
        
        // Locked slots show their 1-based place in the current tier, so the third challenge shows
        // 3.
        var challengeIndexWithinTier = (playerDataService.PlayerData.CupData.CurrentTierChallenges.IndexOf(targetItem) + 1).ToString();
        
        text.gameObject.SetActive(true);
        text.text = challengeIndexWithinTier;
      }
    }
  }
}
