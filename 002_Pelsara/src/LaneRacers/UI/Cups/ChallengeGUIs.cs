/*
 * Lists the current tier's challenges as ChallengeGUI items once the window has been shown, but
 * only while CupsService reports an active cup. Otherwise the list is left as it was.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame.Challenges;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI.Generic;

namespace Pelsara.LaneRacers.UI.Cups
{
  public class ChallengeGUIs : ItemDictionaryGUI<Challenge, ChallengeGUI>, IOnWindowShown
  {
    [Inject]
    private BasePlayerDataService playerDataService;

    [Inject]
    private CupsService cupsService;

    public override void OnWindowInitialized(Window window)
    {
      base.OnWindowInitialized(window);
      // Injection runs after the base window setup and before OnWindowShown reads the services.
      ServiceInjector.InjectInto(this);
    }

    public void OnWindowShown()
    {
      if (!cupsService.HasActiveCup())
      {
        return;
      }

      var challenges = playerDataService.PlayerData.CupData.CurrentTierChallenges;

      Populate(challenges);
    }
  }
}
