/*
 * A one-race challenge, with RacesToWin fixed at 1, that is met when the player vehicle hits at
 * least activationAmount turbo pads. The count resets at each race start, and the listener is
 * released on race end or quit.
 */
using Pelsara.Localizations;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
	public class BoostActivationChallenge : WinRaceChallenge
	{
		[SerializeField]
        int activationAmount;

		[SerializeField]
		int amountActivated;
		
		public BoostActivationChallenge(Cups.ICupChallengeConfigRecord config, int activationAmount) : base(config, 1)
		{
			this.activationAmount = activationAmount;
		}

		public override string GetLocalizedDescription()
		{
			return LocalizationKeys.ChallengeDescription012.FormatLocalized(activationAmount);
		}

		public override void OnRaceStart()
		{
			base.OnRaceStart();
			amountActivated = 0;
			PlayerVehicle.Dispatcher.Listen<VehicleHitTurboPadEvent>(OnVehicleHitTurboPadEvent);
		}

		public override void OnRaceEnd()
		{
			base.OnRaceEnd();
			Unsubscribe();
		}

		public override void OnRaceQuit()
		{
			base.OnRaceQuit();
			Unsubscribe();
		}

		void OnVehicleHitTurboPadEvent(VehicleHitTurboPadEvent vehicleHitTurboPadEvent)
		{
			// Every turbo pad event counts, with no check for repeated hits on the same pad.
			amountActivated++;
		}

		void Unsubscribe()
		{
			PlayerVehicle.Dispatcher.Release<VehicleHitTurboPadEvent>(this);
		}

		protected override bool CustomWinCondition()
		{
			// Greater or equal: with activationAmount 3, three pad hits win, and a value of 0 is
			// met without any hit.
			return amountActivated >= activationAmount;
		}
	}
}
