/*
 * Fills the vehicle's nitro boost charge stat during a race: each fixed step adds the charge rate
 * scaled by time, and each turbo pad hit adds a fixed bonus. OnRaceStart turns on both the
 * charging and the pad listening, and OnRaceFinished turns both off.
 */
namespace Pelsara.LaneRacers.Gameplay
{
	/// <summary>
	/// Responsible for charging the boost while playing on the track
	/// </summary>
	public class VehicleBoostController : BaseVehicleController
	{
		/// <inheritdoc />
		public override void OnRaceStart()
		{
			enabled = true;
			Vehicle.Dispatcher.Listen<Events.VehicleHitTurboPadEvent>(OnHitBoostPad);
		}

		/// <inheritdoc />
		public override void OnRaceFinished()
		{
			enabled = false;
			Vehicle.Dispatcher.Release<Events.VehicleHitTurboPadEvent>(this);
		}

		/// <inheritdoc />
		public override void OnFixedUpdate()
		{
			base.OnFixedUpdate();
			if (enabled)
			{
				Stats.BaseStat chargeStats = Vehicle.StatsContainer[Stats.StatsType.NitroBoostCharge];
				Stats.BaseStat chargeRateStats = Vehicle.StatsContainer[Stats.StatsType.NitroBoostChargeRate];
				// The rate is per second, so a rate of 2 at a 0.02 s fixed step adds 0.04 charge.
				chargeStats.AdjustValue(UnityEngine.Time.fixedDeltaTime * chargeRateStats.CurrentValue);
			}
		}

		private void OnHitBoostPad(Events.VehicleHitTurboPadEvent data)
		{
			Stats.BaseStat chargeStats = Vehicle.StatsContainer[Stats.StatsType.NitroBoostCharge];
			Stats.BaseStat extraBoostStats = Vehicle.StatsContainer[Stats.StatsType.TrackBoostNitroBonus];
			chargeStats.AdjustValue(extraBoostStats.CurrentValue);
		}
	}
}
