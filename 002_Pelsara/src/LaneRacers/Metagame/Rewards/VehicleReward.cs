/*
 * Reward that unlocks the preselected vehicle outright through ForceUnlock and marks save data
 * dirty; Value is not used and the name is empty.
 */
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.UI;
using Pelsara.Localizations;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Rewards
{
    public class VehicleReward : Reward
    {
        public override RewardTypes RewardType { get { return RewardTypes.Vehicle; } }

        public override string Name { get { return string.Empty; } }

        public override void Process()
        {
            VehicleConfig selectedReward = PreselectedItem as VehicleConfig;
            VehicleData data = playerDataService.PlayerData.VehicleCollection.Get(selectedReward);
            data.ForceUnlock();
            playerDataService.SetDirty();
        }
    }
}
