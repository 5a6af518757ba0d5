/*
 * Each time the window shows, it fills the tier status list with every LeagueID value, in the
 * reverse of the order Enum<LeagueID>.Values yields them. It clears the list on hide, so the next
 * show starts from empty.
 */
using Pelsara.Framework.Enums;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Database.Leagues;
using Pelsara.LaneRacers.UI.Cups;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class TierOverviewWindow : MonoBehaviour, IOnWindowShow, IOnWindowHidden
    {
        [SerializeField] private TierStatusGUIs tierStatusGuis = null;
        private bool initialized;

        void IOnWindowShow.OnWindowShow()
        {
            IEnumerable<LeagueID> leagueIds = Enum<LeagueID>.Values;
            List<LeagueID> leagueIDs = leagueIds.ToList();
            leagueIDs.Reverse();

            tierStatusGuis.Populate(leagueIDs);
        }

        void IOnWindowHidden.OnWindowHidden()
        {
            tierStatusGuis.Clear();
        }
    }
}
