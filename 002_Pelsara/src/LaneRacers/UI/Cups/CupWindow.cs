/*
 * Prepares the cup window on show. It closes the top bar, marks the cup highlight tutorial done,
 * and then activates exactly one of two panels: the leaderboard or the qualifying challenge.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Tutorials;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Cups
{
  public class CupWindow : GUIWidget, IOnWindowShow
  {
    [Inject]
    private BasePlayerDataService playerDataService;

    [Inject]
    private IWindowService windowService;

    [Inject]
    private TutorialService tutorialService;

    [SerializeField]
    private LeaderboardGUIs leaderboardGUIs;

    [SerializeField]
    private QualifyingChallengeGUIController qualifyingChallengeGUIController;

    void IOnWindowShow.OnWindowShow()
    {
      windowService.Close(WindowID.TopBarWindow);
      tutorialService.CompleteTutorial(TutorialId.CupHighlight);
      Show();
    }

    private void Awake()
    {
      ServiceInjector.InjectInto(this);
    }

    private void Show()
    {
      // A cup counts as active here only when an active challenge exists and is unlocked. An
      // active but locked challenge therefore shows the leaderboard.
      var hasActiveCup = playerDataService.PlayerData.CupData.ActiveChallenge != null && playerDataService.PlayerData.CupData.ActiveChallenge.IsUnlocked();
      leaderboardGUIs.Toggle(!hasActiveCup);
      qualifyingChallengeGUIController.Toggle(hasActiveCup);
    }
  }
}
