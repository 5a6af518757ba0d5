/*
 * A keyed list of standings rows that remembers a show-points setting and applies it to each row
 * as the row is added.
 */
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.UI.Generic;
using Pelsara.LaneRacers.Utility;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Windows.PodiumSequence
{
    public class RacerResultGUIs : ItemDictionaryGUI<RacerResult, RacerResultGUI>
    {
        private bool showPoints;

        public void TogglePoints(bool showPoints)
        {
            // The value is only stored; rows already added keep their current points visibility.
            this.showPoints = showPoints;
        }

        public override RacerResultGUI AddItem(RacerResult itemId, bool activated = true)
        {
            RacerResultGUI panelGui = base.AddItem(itemId, activated);
            panelGui.TogglePoints(showPoints);
            return panelGui;
        }
    }
}
