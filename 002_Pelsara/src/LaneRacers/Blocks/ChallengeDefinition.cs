using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Blocks
{
	/// <summary>
	/// Challenge definition holds all the information about the challenge, and methods for using the given information.
	/// </summary>
	[Serializable]
	public class ChallengeDefinition
	{
		#region ----- Properties -----

		/// <summary>
		/// The type of the challenge.
		/// </summary>
		public ChallengeType ChallengeType
		{
			get
			{
				return challengeType;
			}
			set
			{
				challengeType = value;
			}
		}

		/// <summary>
		/// The distance on the track to spawn.
		/// </summary>
		public float Distance
		{
			get
			{
				return distance;
			}
			set
			{
				distance = value;
			}
		}

		/// <summary>
		/// The lane of the track to span.
		/// </summary>
		public TrackLane Lane
		{
			get
			{
				return lane;
			}
			set
			{
				lane = value;
			}
		}

		/// <summary>
		/// The direction to offset the lane.
		/// </summary>
		public Direction OffsetDirection
		{
			get
			{
				return offsetDirection;
			}
			set
			{
				offsetDirection = value;
			}
		}

		/// <summary>
		/// Gets the color of the gizmo.
		/// </summary>
		/// <value>
		/// The color of the gizmo.
		/// </value>
		public virtual Color GizmoColor
		{
			get
			{
				switch(challengeType)
				{
					case ChallengeType.SlopeL:
					case ChallengeType.SlopeXl:
						return Color.green;
					case ChallengeType.Ramp:
						return Color.cyan;
					case ChallengeType.BoostPad:
						return Color.blue;
					case ChallengeType.Coin:
						return Color.yellow;
					case ChallengeType.Pickup:
						return Color.magenta;
					case ChallengeType.Flag:
						return Color.white;
					default:
						return Color.red;
				}
			}
		}

		#endregion


		#region ----- Serialized vaariables -----

		[SerializeField]
		private ChallengeType challengeType;
		[SerializeField]
		private float distance;
		[SerializeField]
		private TrackLane lane;
		[SerializeField]
		private Direction offsetDirection;

		#endregion


		#region ----- Constructor/Destructor -----

		/// <summary>
		/// Initializes a new instance of the <see cref="ChallengeDefinition"/> class.
		/// </summary>
		/// <param name="challengeType">Type of the challenge.</param>
		public ChallengeDefinition(ChallengeType challengeType)
		{
			ChallengeType = challengeType;
		}

		#endregion


		#region ----- Methods -----

		/// <summary>
		/// Gets the global track position of the object defined by this challenge at the given track.
		/// </summary>
		/// <param name="track">Block track to measure the challenge on.</param>
		/// <param name="forward">Is the track going forward.</param>
		/// <param name="mirrored">Is the challenge mirrored.</param>
		/// <returns>Global track position of the challenge.</returns>
		public TrackPosition GetTrackPosition(BlockTrack track, bool forward, bool mirrored)
		{
			TrackLane realLane = lane;
			if(mirrored)
			{
				realLane = (TrackLane)((int)realLane * -1);
			}

			Direction realOffset = offsetDirection;
			if(mirrored)
			{
				realOffset = (Direction)((int)realOffset * -1);
			}

			// The distance is defined along the center lane and is projected onto the real lane so
			// that objects on curved tracks line up.
			float actualDistance = track.GetProjectedDistance(distance, forward, TrackLane.Center, realLane);
			TrackPosition location = track.GetLanePosition(actualDistance, forward, realLane);
			// The sideways shift is one unit per offset step, so an offset of -1 moves one unit to
			// the left in track space.
			Vector3 offset = location.Rotation * new Vector3((int)realOffset * 2 * 0.5f, 0f, 0f);

			return new TrackPosition
			{
				Position = location.Position + offset,
				Rotation = location.Rotation
			};
		}

		/// <summary>
		/// Returns how much distance this challenge spans.
		/// </summary>
		/// <returns>Track distance the challenge occupies.</returns>
		public float GetLength()
		{
			// These lengths are track distance units per challenge type, and any type not listed
			// takes 2.
			switch(challengeType)
			{
				case ChallengeType.BlockingM:
				case ChallengeType.BlockingL:
				case ChallengeType.SlowingM:
				case ChallengeType.SlowingL:
				case ChallengeType.SlopeL:
				case ChallengeType.SlopeXl:
					return 6;
				case ChallengeType.ElevationM:
				case ChallengeType.BlockingXl:
				case ChallengeType.SlowingXl:
					return 12;
				case ChallengeType.ElevationL:
					return 24;
				case ChallengeType.ElevationXl:
				case ChallengeType.ElevationXlEnd:
					return 8;
				case ChallengeType.Ramp:
					return 4;
				default:
					return 2f;
			}
		}

		/// <summary>
		/// Returns the width of the challenge based on the track lane width. Only concerns the width of the challenge in lanes.
		/// </summary>
		/// <returns>The width of the challenge body.</returns>
		public float GetWidth()
		{
			// Each lane step counts as two width units, matching the track width.
			return GetLaneWidth() * 2;
		}

		/// <summary>
		/// Helper method to get the width of the lane.
		/// </summary>
		/// <returns>Width of the lane.</returns>
		public int GetLaneWidth()
		{
			switch(challengeType)
			{
				case ChallengeType.SlowingL:
				case ChallengeType.BlockingL:
				case ChallengeType.BlockingXl:
				case ChallengeType.SlowingXl:
				case ChallengeType.ElevationXl:
				case ChallengeType.ElevationXlEnd:
				case ChallengeType.SlopeXl:
				case ChallengeType.SlowingS:
					return 2;
				default:
					return 1;
			}
		}

		/// <summary>
		/// Defines if the challenge type can be elevated and taken to a higher level.
		/// </summary>
		/// <returns>Boolean if the obstacle can be elevated.</returns>
		public bool CanBeElevated()
		{
			// Only these types take part in the elevation pass in BlockChallenges, and all others
			// are spawned on the ground pass.
			switch(challengeType)
			{
				case ChallengeType.Pickup:
				case ChallengeType.Coin:
				case ChallengeType.Flag:
				case ChallengeType.Ramp:
				case ChallengeType.BoostPad:
				case ChallengeType.SlopeL:
				case ChallengeType.SlopeXl:
					return true;
			}

			return false;
		}

		#endregion
	}
}
