/*
 * Groups the start position, banding settings and vehicle settings that describe one AI racer into
 * one serializable record.
 */
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.TrackGeneration;
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.AI
{
    [Serializable]
    public class AIDefinition
    {
        public StartPosition StartPosition;
        public BandingConfiguration BandingConfig;
        public VehicleConfig VehicleConfig;
    }
}
