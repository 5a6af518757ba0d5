/*
 * Fills the collection with one OpponentData per row of the opponents sheet, in row order. Each
 * row goes through AddItem, so a change event fires for every row, and calling Initialize again
 * appends another full set.
 */
using System;
using Pelsara.LaneRacers.Sheets;

namespace Pelsara.LaneRacers.Metagame
{
    [System.Serializable]
    public class OpponentDataCollection : ItemCollection<OpponentData>
    {
        public OpponentDataCollection()
        {

        }

        public void Initialize()
        {
            for (int i = 0; i < OpponentsSheet.Instance.Count; i++)
            {
                OpponentsRecord opponentRecord = OpponentsSheet.Instance[i];
                 
                OpponentData opponentData = new OpponentData(opponentRecord);
                this.AddItem(opponentData);
            }
        }
    }
}
