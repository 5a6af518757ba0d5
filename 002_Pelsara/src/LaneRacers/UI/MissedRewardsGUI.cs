/*
 * Lists every reward from the cup challenges not yet completed, rebuilt each time the window is
 * shown.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI.Cups;
using Pelsara.LaneRacers.UI.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI
{
    public class MissedRewardsGUI : ItemDictionaryGUI<Reward, MissedRewardGUI>, IOnWindowShow
    {
        [Inject]
        private CupsService cupsService;
        [Inject]
        private BasePlayerDataService playerDataService;


        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        public void OnWindowShow()
        {
            // SelectMany flattens each uncompleted challenge's rewards into one list; with no
            // uncompleted challenges the list is empty.
            var missedRewards = cupsService.GetUncompletedChallenges().SelectMany(x => x.GetRewards()).ToList();

            Populate(missedRewards, true);
        }
    }
}
