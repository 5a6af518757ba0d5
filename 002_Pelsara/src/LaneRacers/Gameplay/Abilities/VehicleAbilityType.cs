/*
 * Vehicle ability and effect kinds, from nitro boost and rockets to stun, hover and crash boost.
 */
using System;

namespace Pelsara.LaneRacers.Gameplay.Abilities
{
	[Serializable]
	public enum VehicleAbilityType
	{
		NitroBoost,
		Invincible,
		Rocket,
		TrackBoost,
		Ram,
		DropOilSlick,
		Stunned,
		ObstacleEffect,
		OilslickEffect,
		Hover,
		RampBoost,
		AoeStun,
		CrashBoost,
	}
}
