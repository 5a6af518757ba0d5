/*
 * Empty marker message with no fields; the type alone is the signal.
 */
using Pelsara.Framework.Audio;
using UnityEngine;

namespace Pelsara.LaneRacers.Events

{
    public class PlayerDataSavedEvent
    {
        public PlayerDataSavedEvent()
        {
        }
    }
}
