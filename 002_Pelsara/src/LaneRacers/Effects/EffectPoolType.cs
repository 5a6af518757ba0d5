/*
 * Pooled visual effect kinds. The first nine take the implicit values 0 to 8, then explicit values
 * run from 15 to 26, leaving 9 to 14 unused.
 */
namespace Pelsara.LaneRacers.Effects
{
	public enum EffectPoolType
	{
		None,
		RocketTrail,
		RocketExplosion,
		CrashedVehicleSmoke,
		StunnedStars,
		Ram,
		Boost,
		TrackBoost,
		HitWall,
		HoverEffect				= 15,
		HoverStartEffect		= 16,
		HitAbilityEffect		= 17,
		HitCoinEffect			= 18,
		HitCupFlagEffect		= 19,
		AbilityPickupEffect		= 20,
		CoinPickupEffect		= 21,
		CupFlagPickupEffect		= 22,
		SlimeBubbleEffect		= 23,
		LandEffect				= 24,
		StunShockwaveEffect		= 25,
		SlimeHitEffect			= 26,
	}
}
