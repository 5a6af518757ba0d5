/*
 * Data-less message whose type alone is its meaning.
 */
using Pelsara.Framework.Audio;
using UnityEngine;

namespace Pelsara.LaneRacers.Events

{
    public class PlayerDataStructureInvalidatedEvent
    {
        public PlayerDataStructureInvalidatedEvent()
        {
        }
    }
}
