/*
 * Message classes for vehicle gameplay moments: ramps, boost pads, nitro, boosts, obstacles, ram
 * and rocket hits, block changes, crashes, show and hide, plus several debug triggers. Most are
 * plain data holders; the ramp and obstacle messages expose private-set properties, so their
 * values are fixed after construction.
 */
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Gameplay;

namespace Pelsara.LaneRacers.Events
{
	public class VehicleHitRampEvent
	{
        /// <summary>
        /// The parameter order is offset, angle, distance, which is not the order of the properties
        /// below.
        /// </summary>
        public VehicleHitRampEvent( float startOffset, float launchAngle, float launchDistance )
        {
            StartJumpOffset = startOffset;
            LaunchAngle = launchAngle;
            LaunchDistance = launchDistance;
        }

        public float LaunchAngle { get; private set; }        
        public float LaunchDistance { get; private set; }
        public float StartJumpOffset { get; private set; }
    }

    /// <summary>
    /// Holds the BoostPad that was hit; it stays null unless the sender sets it.
    /// </summary>
    public class VehicleHitTurboPadEvent
    {
		public BoostPad BoostPad;
	}

    public class VehicleNitroBoostEvent
    {
        public VehicleNitroBoostEvent( bool isActive, bool isMaxedOut )
        {
            IsActive = isActive;
            MaxedOut = isMaxedOut;
        }

        public bool IsActive;
        public bool MaxedOut;
    }

    public class VehicleBoostEvent
    {
        public VehicleBoostEvent( bool isActive )
        {
            IsActive = isActive;
        }

        public bool IsActive;
    }
    
    public class VehicleObstacleHitEvent
    {
        public VehicleObstacleHitEvent( ObstacleCollisionType collisionType, Obstacle obstacle )
        {
            Obstacle = obstacle;
            CollisionType = collisionType;
        }

        public Obstacle Obstacle { get; private set; }
        public ObstacleCollisionType CollisionType { get; private set; }
    }

	/// <summary>
	/// Empty debug triggers: the type alone is the message.
	/// </summary>
	public class DebugFireRocketEvent
	{
	}

	public class DebugFireRamEvent
	{
	}

	public class DebugDropOilEvent
	{
	}

	public class DebugSlowTimeEvent
    {

    }

	public class DebugRocketWarningEvent
    {
		public readonly TrackLane TrackLane;
		public readonly float EndTime;
		public readonly float Height;

		/// <summary>
		/// EndTime is an absolute timestamp in scaled game time: built at Time.time 10 with
		/// duration 2, EndTime is 12.
		/// </summary>
		public DebugRocketWarningEvent(TrackLane trackLane, float duration, float height )
		{
			TrackLane = trackLane;
            EndTime = UnityEngine.Time.time + duration;
            Height = height;
		}
	}

	public class VehicleHitRamEvent
	{
		public Vehicle Owner;
	}

	public class VehicleHitRocketEvent
    {
        public Vehicle Owner;
    }

    public class VehicleChangeBlockEvent
    {
		public Block Current;
	}

    public class VehicleCrashEvent
    {
		public Vehicle Vehicle;
    }

	public class VehicleHideEvent
	{
	}

	public class VehicleShowEvent
	{
    }
}
