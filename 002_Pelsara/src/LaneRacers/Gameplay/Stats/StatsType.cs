/*
 * Vehicle and ability stat identifiers, with explicit values as anchors. Values skipped between
 * the anchors, such as 3, 4, 7, 10, 21 and 22, belong to no member.
 */
namespace Pelsara.LaneRacers.Gameplay.Stats
{
	public enum StatsType
	{
		Acceleration,
		BigHornRadius,
		BigHornDuration,
		CrashRecoveryTime = 5,
		MovementSpeed,
		HeadTurningEffectValue = 8,
		InvincibilityDuration,
		NitroBoostCharge = 11,
		NitroBoostMinRequiredCharge,
		NitroBoostSpeedBoost,
		NitroBoostAccelerationModifer,
		NitroBoostChargeRate,
		ObstacleDuration = 16,
		ObstacleSpeedReduction,
		OilslickDuration,
		OilslickSpeedReduction,
		RocketSpeed = 20,
		StunnedDuration = 23,
		StunnedSlowdownValue,
		TrackBoostDuration,
		TrackBoostValue,
		Deceleration = 27,
		AoeStunRadius,
		RampBoostDuration,
		RampBoostValue,
		CrashPerkBoostDuration,
		CrashPerkBoostValue,
		CraskPerkBoostAcceleration,
		RampBoostAcceleration,
		TrackBoostAcceleration,
		RamDuration,
		OilSlickDropCount,
		RocketSpawnCount,
		RamDistance,
		RamSpeed,
		/// <summary>
		/// Implicit numbering continues from Deceleration = 27, which makes this member 41.
		/// </summary>
		TrackBoostNitroBonus,
	}
}
