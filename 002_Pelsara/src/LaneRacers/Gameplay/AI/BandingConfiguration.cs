/*
 * Asset holding the rubber-banding tuning values: the two endpoints of the target-offset curve,
 * and a distance range and strength limit for each side of the target.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.AI
{
	[CreateAssetMenu(menuName="AI/Banding Configuration")]
	public class BandingConfiguration : ScriptableObject
	{
		public float TargetDistanceStart = 100.0f;
		public float TargetDistanceEnd = -10.0f;

		public float MaxBandRange = 20.0f;
		public float MaxBandValue = -0.33f;

		public float MinBandRange = -20.0f;
		public float MinBandValue = 0.33f;
	}
}
