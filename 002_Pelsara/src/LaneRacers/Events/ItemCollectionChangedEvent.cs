/*
 * Generic event carrying a list of reference-type items, possibly null.
 */
using System.Collections.Generic;

namespace Pelsara.LaneRacers.Events
{
    public class ItemCollectionChangedEvent<T> where T : class
    {
        public List<T> Collection;   
    }
}
