/*
 * Keyed list of cup tier rows: ItemDictionaryGUI with LeagueID keys and TierStatusGUI items.
 */
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Database.Leagues;
using Pelsara.LaneRacers.UI.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Cups
{
    public class TierStatusGUIs : ItemDictionaryGUI<LeagueID, TierStatusGUI>
    {
    }
}
