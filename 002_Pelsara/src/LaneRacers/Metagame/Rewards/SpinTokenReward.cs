/*
 * Reward that adds Value spin tokens to the player's save data and marks it dirty; the name comes
 * from a localization key.
 */
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.UI;
using Pelsara.Localizations;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Rewards
{
    public class SpinTokenReward : Reward
    {
        public override RewardTypes RewardType { get { return RewardTypes.SpinToken; } }

        public override string Name { get { return LocalizationKeys.GeneralSpinTokens.Localized; } }

        public override void Process()
        {
            playerDataService.PlayerData.SpinTokens.AddAmount(Value);
            playerDataService.SetDirty();
        }
    }
}
