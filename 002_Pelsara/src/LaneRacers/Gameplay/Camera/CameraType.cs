/*
 * Serializable type reference whose base type is BaseCameraOperator.
 */
using Pelsara.LaneRacers.Utility;
using System;
using UnityEngine;
namespace Pelsara.LaneRacers.Gameplay.Camera
{
    [System.Serializable]
    public class CameraType : SerializableType
    {
        public override Type BaseType => typeof(BaseCameraOperator);
    }
}
