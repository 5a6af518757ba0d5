/*
 * Empty marker message; it carries no data, only its type.
 */
using Pelsara.Framework.Audio;
using UnityEngine;

namespace Pelsara.LaneRacers.Events

{
    public class PlayerDataDirtiedEvent
    {
        public PlayerDataDirtiedEvent()
        {
        }
    }
}
