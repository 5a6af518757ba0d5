using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.Blocks
{
	/// <summary>
	/// Provides easy access to blocks track casting functionality. 
	/// Will cast rays along a defined block track to find objects that are marked with the ray cast mask.
	/// </summary>
	public class BlockTrackCaster
	{
		#region ----- Properties -----

		/// <summary>
		/// The offset from the track point that the casting rays should be from.
		/// </summary>
		public Vector3 RayOffset { get; set; }

		#endregion



		#region ----- Backingfields -----

		private readonly float maxRayLength;
		private readonly int rayMask;

		#endregion



		#region ----- Constructor/Destructor -----

		/// <summary>
		/// Initializes a new instance of the <see cref="BlockTrackCaster"/> class.
		/// </summary>
		/// <param name="maxRayLength">Maximum length of the ray.</param>
		/// <param name="rayOffset">The offset to calculate the raycast point.</param>
		/// <param name="rayMask">The layer for the blocker.</param>
		public BlockTrackCaster(float maxRayLength, Vector3 rayOffset, int rayMask)
		{
			this.maxRayLength = maxRayLength;

			RayOffset = rayOffset;
			this.rayMask = rayMask;
		}

		#endregion


		#region ----- Public Methods -----

		/// <summary>
		/// Linecast across blocktracks to find all raycast hits relative to the start distance specified.
		/// </summary>
		/// <param name="track">The track too cast on.</param>
		/// <param name="lane">The lane to cast on.</param>
		/// <param name="forward">Should we linecast forward?</param>
		/// <param name="startDistance">The distance to start from.</param>
		/// <param name="rayLength">The distance to cast for.</param>
		/// <returns>All raycast hits found along the cast.</returns>
		public List<RaycastHit> LineCast(BlockTrack track, TrackLane lane, bool forward, float startDistance, float rayLength)
		{
			// Hits from every segment are collected here in cast order, with distances measured
			// from the start of the whole cast.
			List<RaycastHit> results = new List<RaycastHit>();

			float remainingDistance = rayLength;
			TrackPosition posFrom = track.GetLanePosition(startDistance, forward, lane);

			// Each pass casts one segment of maxRayLength, so a rayLength of 120 with maxRayLength
			// 50 takes three passes and the last one overshoots by 30.
			while (remainingDistance > 0)
			{
				// Going backwards samples the mirrored lane, as GetLanePosition does.
				float laneLength = track.GetLaneLength(forward || lane == TrackLane.Center ? lane : (TrackLane)(-(int)lane));
				float toDistance = startDistance + maxRayLength;

				if (toDistance > laneLength)
				{
					// When the segment runs past this lane's end it continues on the neighbouring
					// track, and the direction flag is updated because that track may be connected
					// the other way.
					track = track.GetNextBlockTrack(forward, out forward);

					if (track == null)
					{
						// With no next track, hits from earlier segments are returned and the rest
						// of the cast is dropped.
						return results;
					}

					// This only carries over the overshoot into the next track, so a segment that
					// would cross more than one track is cut at the first one.
					toDistance = toDistance - laneLength;
				}

				TrackPosition posTo = track.GetLanePosition(toDistance, forward, lane);
				RaycastHit[] hits = LineCast(posFrom, posTo);

				// Hit distances from Physics are relative to the segment start, so the distance
				// already covered is added to make them relative to the whole cast.
				float offsetDistance = rayLength - remainingDistance;

				for (int i = 0; i < hits.Length; i++)
				{
					hits[i].distance += offsetDistance;
					results.Add(hits[i]);
				}

				posFrom = posTo;
				startDistance = toDistance;

				remainingDistance -= maxRayLength;
			}

			return results;
		}

		/// <summary>
		/// Linecasts between two track positions with the configured layer mask.
		/// </summary>
		/// <param name="fromTrackPosition">Starting position.</param>
		/// <param name="toTrackPosition">Ending position.</param>
		/// <returns>RaycastHit enumerator.</returns>
		public RaycastHit[] LineCast(TrackPosition fromTrackPosition, TrackPosition toTrackPosition)
		{
			// RayOffset is rotated by the track rotation, so the offset follows curves and stays
			// the same relative to the lane.
			Vector3 fromPoint = fromTrackPosition.Position + fromTrackPosition.Rotation * RayOffset;
			Vector3 toPoint = toTrackPosition.Position + toTrackPosition.Rotation * RayOffset;

			Vector3 difference = toPoint - fromPoint;
			Ray ray = new Ray(fromPoint, difference);

			// The ray length is the segment length, so hits past the end point are not returned.
			return Physics.RaycastAll(ray, difference.magnitude, rayMask);
		}

		/// <summary>
		/// Cast a sphere to the specified position of the track.
		/// </summary>
		/// <param name="track">The track to find the distance on.</param>
		/// <param name="distance">The distance of the sphere overlap.</param>
		/// <param name="radius">The size of the cast sphere.</param>
		/// <param name="forward">Sample the position forward or backwards.</param>
		/// <param name="lane">The lane to sample the position on.</param>
		/// <returns>The collider hits of the overlap.</returns>
		public Collider[] OverlapSphere(BlockTrack track, float distance, float radius, bool forward,
		                                TrackLane lane)
		{
			TrackPosition position = track.GetLanePosition(distance, forward, lane);
			Vector3 rayPoint = position.Position + position.Rotation * RayOffset;

			return Physics.OverlapSphere(rayPoint, radius, rayMask);
		}

		#endregion
	}
}
