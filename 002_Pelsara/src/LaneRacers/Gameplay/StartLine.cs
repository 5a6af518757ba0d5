/*
 * Marks the start line as a track object with no behavior of its own.
 */
using Pelsara;
using Pelsara.LaneRacers.Blocks;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    public class StartLine : TrackObject
    {

    }
}
