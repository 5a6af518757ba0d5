using Pelsara.Framework.Audio;
using Pelsara.Framework.Localization;
using UnityEngine;

namespace Pelsara.LaneRacers.Events

{
    /// <summary>
    /// Carries no data; the type alone signals that player data changed and is unsaved.
    /// </summary>
    public class PlayerDataDirtiedEvent
    {
        public PlayerDataDirtiedEvent()
        {
        }
    }
}
