/*
 * Settings for the follow camera that extend CameraConfig: a look-ahead distance along the track,
 * whether that look-ahead point keeps the track's height, and the strength and speed of a
 * continuous noise shake.
 */
using Pelsara.Framework.Utilities;
using Pelsara.LaneRacers.Blocks;
using UnityEngine;
using Ease = Pelsara.Framework.Utilities.Ease;
using Routine = Pelsara.Framework.Routines.Routine;

namespace Pelsara.LaneRacers.Gameplay.Camera
{
    public class FollowCameraConfig : CameraConfig
    {
        /// <summary>
        /// Added to the vehicle's track distance to choose the point on the track the camera looks
        /// at.
        /// </summary>
        [SerializeField] private float depthOffset;
        /// <summary>
        /// When false, the look-at height is taken from the vehicle's own position instead of the
        /// projected track point.
        /// </summary>
        [SerializeField] private bool depthOffsetYEnabled = true;
        [SerializeField] private float shakeStrength;
        [SerializeField] private float shakeSpeed = 1.0f;

        public float DepthOffset => depthOffset;
        public bool DepthOffsetYEnabled => depthOffsetYEnabled;

        public float ShakeStrength => shakeStrength;
        public float ShakeSpeed => shakeSpeed;
    }
}
