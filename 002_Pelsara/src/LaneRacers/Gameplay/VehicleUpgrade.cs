/*
 * Serializable data for one vehicle upgrade: its currency and token costs and its health,
 * acceleration and speed values.
 */
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    [Serializable]
    public class VehicleUpgrade
    {
        public int ReqCurrency;
        public int ReqTokens;

        public int Health;
        public int Acceleration;
        public int Speed;
    }
}
