/*
 * Shared lane-switch and death-state constants; the lane-switch values equal the literals used in
 * SwitchLaneState.StartLaneSwitch.
 */
using UnityEngine;
using DG.Tweening;
namespace Pelsara.LaneRacers.StateMachine.Vehicle
{
	public class VehicleStateUtility
	{
        public const float PLAYER_SWITCH_LANE_DURATION = 0.12f;
        public const float AI_SWITCH_LANE_DURATION = 0.24f;
        public const Ease  SWITCH_LANE_EASE = Ease.OutQuad;

		public const float DEATH_STATE_DURATION = 5f;
	}
}
