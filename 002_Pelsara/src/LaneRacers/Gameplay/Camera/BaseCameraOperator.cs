/*
 * Defines the base for camera operators, which each frame publish a placement, look-at point, up
 * vector and field of view for CameraController to apply or blend. Subclasses override Update to
 * refresh these values. Operators sort by their config's Order so that CameraController can find
 * the highest-priority active one.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Pelsara.LaneRacers.Gameplay.Camera
{
    public abstract class BaseCameraOperator : IComparable<BaseCameraOperator>
    {
        public bool IsActive = false;
        public UnityEngine.Camera Camera;
        public CameraConfig Config;

        public Vector3 LookAtPosition { get; protected set; }
        public Vector3 PlacementPosition { get; protected set; }
        public Vector3 UpVector { get; protected set; }
        public float FieldOfView { get; protected set; }

        protected CameraController Controller;

        public virtual void Initialize(CameraController controller, CameraConfig config)
        {
            this.Camera = controller.Camera;

            this.Config = config;
            this.Controller = controller;
            this.UpVector = Vector3.up;
        }

        public virtual void Activate()
        {

        }

        public virtual void Update(float deltaTime)
        {
        }

        /// <summary>
        /// Returns 1 when this Order is lower, so List.Sort puts higher Order values first. For
        /// example, Orders 1, 5 and 3 sort as 5, 3, 1.
        /// </summary>
        public virtual int CompareTo(BaseCameraOperator other)
        {
            if (this.Config.Order < other.Config.Order)
            {
                return 1;
            }
            if (this.Config.Order > other.Config.Order)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Drops the references to the camera, config and controller. Any later Update that reads
        /// Config or Controller will then fail.
        /// </summary>
        public virtual void Dispose()
        {
            this.Camera = null;
            this.Config = null;
            this.Controller = null;
        }
    }
}
