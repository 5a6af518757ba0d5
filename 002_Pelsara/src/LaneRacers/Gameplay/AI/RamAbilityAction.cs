/*
 * AI action that scores the ram ability as usable (1) or not (0) from the race-distance gap to the
 * player. When started, it tops up the vehicle's nitro charge and sends an Up input before the
 * base start runs.
 */
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.Gameplay.Stats;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.AI
{
	public class RamAbilityAction : AbilityAction
	{
		float playerOffsetDistance = 10.0f;
		float minimumBoostValue = 0.75f;

		public RamAbilityAction(bool canBeBlocked)
			: base(VehicleAbilityType.Ram, VehicleInputType.Tap, canBeBlocked)
		{ }

		protected override float EvaluateAbilityUse(WorldContext context)
		{
			if(!EvaluatePlayerDistance(context))
			{
				return 0.0f;
			}

			return 1.0f;
        }

		/// <summary>
		/// True only when the gap (player minus this vehicle) is exactly 0 or at most -10, so this
		/// vehicle is level or at least 10 units ahead; e.g. player 95 and AI 100 gives -5 and
		/// false.
		/// </summary>
		bool EvaluatePlayerDistance(WorldContext context)
		{
			float playerRaceDistance = raceController.PlayerVehicle.PositionController.CurrentDistance;
			float vehicleRaceDistance = context.Vehicle.PositionController.CurrentDistance;
			float raceDistance = playerRaceDistance - vehicleRaceDistance;

			if(raceDistance < 0.0f && raceDistance > -playerOffsetDistance)
			{
				return false;
			}

			if (raceDistance > 0.0f)
			{
				return false;
			}

			return true;
		}

		public override ActionState Start(VehicleAiInputController controller)
		{
			// Raises the charge to at least 75% of its max, e.g. max 100 and current 40 becomes
			// 75; higher charges are left alone.
			BaseStat nitroCharge = controller.Vehicle.StatsContainer[StatsType.NitroBoostCharge];
			if (nitroCharge.GetCurrentValueFraction() < minimumBoostValue)
			{
				nitroCharge.SetCurrentValue(minimumBoostValue * nitroCharge.GetMaxValue());
			}
			controller.DispatchInput(VehicleInputType.Up);
			return base.Start(controller);
		}
	}
}
