/*
 * Audio toggles stored in the player profile; music and sound effects both start enabled.
 */
using System;

namespace Pelsara.LaneRacers.PlayerSaveData
{
    [Serializable]
    public class Preferences
    {
	    public bool MusicEnabled = true;

	    public bool SfxEnabled = true;
    }
}
