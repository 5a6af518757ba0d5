namespace Pelsara.LaneRacers.Gameplay
{
	using UnityEngine;

	/// <summary>
	/// Handles controlling the animation for the vehicle
	/// </summary>
	public class VehicleAnimationController : BaseVehicleController
	{
		/// <summary>
		/// Set in Setup from the first Animator found among the children; every Play and Stop
		/// method assumes Setup has already run.
		/// </summary>
		private Animator animator;
		private AnimationClip explodeAnimationClip;
		/// <summary>
		/// These strings must match the parameter names in the Animator controller exactly, since a
		/// mismatched name is not caught at compile time.
		/// </summary>
		private const string MOVE_LEFT_TRIGGER = "MoveLeft";
		private const string MOVE_RIGHT_TRIGGER = "MoveRight";
		private const string END_RACE_TRIGGER = "EndRace";
		private const string START_RACE_TRIGGER = "StartRace";
		private const string SWITCHED_LANE_TRIGGER = "SwitchedLane";
		private const string RESET_TRIGGER = "Reset";
		private const string TRICK_LEFT_TRIGGER = "TrickLeft";
		private const string TRICK_RIGHT_TRIGGER = "TrickRight";
		private const string CRASH_TRIGGER = "Crash";
		private const string FROZEN_IDLE_BOOL = "FrozenIdle";
		private const string STUNNED_BOOL = "Stunned";
		private const string EXPLODE_TRIGGER = "Explode";
		private const string SLOWDOWN_TRIGGER = "Slowdown";
		private const string LAND_TRIGGER = "Land";
		private const string FALL_DISTANCE_VALUE = "FallDistance";
		/// <summary>
		/// Divisor that turns a fall distance into the FallDistance parameter; a 7.5 fall gives 0.5
		/// and a 30 fall gives 2, because the value is not clamped.
		/// </summary>
		private const float MAX_FALL_DISTANCE = 15;
		private const string IDL_CYCLE_OFFSET_FLOAT = "IdleCycleOffset";
		private const string STARTFINISHCINEMATEC_TRIGGER = "StartFinishCinematic";
		private const string FINISHPOSITION_INT = "FinishPosition";
		private const string BUMP_LEFT_TRIGGER = "BumpLeft";
		private const string BUMP_RIGHT_TRIGGER = "BumpRight";
		private const string BULL_ATTACK_TRIGGER = "BullAttack";
		private const string BULL_ACTIVATE_BOOL = "BullActivateState";

		/// <inheritdoc />
		public override void Setup(Vehicle vehicle)
		{
			base.Setup(vehicle);
			animator = GetComponentInChildren<Animator>();
			// A random offset in the range 0 to 1 starts each vehicle's idle cycle at a different
			// phase.
			animator.SetFloat(IDL_CYCLE_OFFSET_FLOAT, Random.Range(0f, 1f));
		}

		/// <inheritdoc />
		public override void OnReset()
		{
			base.OnReset();
			PlayReset();
		}

		/// <summary>
		/// Play the reset animation on the vehicle
		/// </summary>
		public void PlayReset()
		{
			animator.SetTrigger(RESET_TRIGGER);
		}

		/// <summary>
		/// Play the animation for the switched lane
		/// </summary>
		public void PlaySwitchedLane()
		{
			animator.SetTrigger(SWITCHED_LANE_TRIGGER);
		}

		/// <summary>
		/// Play the animation for moving left
		/// </summary>
		public void PlayMoveLeft()
		{
			animator.SetTrigger(MOVE_LEFT_TRIGGER);
		}

		/// <summary>
		/// Play the animation for moving right
		/// </summary>
		public void PlayMoveRight()
		{
			animator.SetTrigger(MOVE_RIGHT_TRIGGER);
		}

		/// <summary>
		/// Play the animation for the trick left
		/// </summary>
		public void PlayTrickLeft()
		{
			animator.SetTrigger(TRICK_LEFT_TRIGGER);
		}

		/// <summary>
		/// Play the animation for the trick right
		/// </summary>
		public void PlayTrickRight()
		{
			animator.SetTrigger(TRICK_RIGHT_TRIGGER);
		}

		/// <summary>
		/// Play the animation for the brake
		/// </summary>
		public void PlayBrake()
		{
			animator.SetTrigger(SLOWDOWN_TRIGGER);
		}

		/// <summary>
		/// Play the animation for starting the race
		/// </summary>
		public void PlayStartRace()
		{
			animator.SetTrigger(START_RACE_TRIGGER);
		}

		/// <summary>
		/// Play the animation for ending the race
		/// </summary>
		public void PlayEndRace()
		{
			animator.SetTrigger(END_RACE_TRIGGER);
		}

		/// <summary>
		/// Play the animation for when the vehicle crashes
		/// </summary>
		public void PlayCrash()
		{
			animator.SetTrigger(CRASH_TRIGGER);
		}

		/// <summary>
		/// Play the animation for when the vehicle is stunned
		/// </summary>
		public void PlayStunned()
		{
			// Stunned, FrozenIdle and BullActivateState are bools, so each stays on until its
			// matching Stop or Deactivate call clears it.
			animator.SetBool(STUNNED_BOOL, true);
		}

		/// <summary>
		/// Stop the animation for when the vehicle is stunned
		/// </summary>
		public void StopStunned()
		{
			animator.SetBool(STUNNED_BOOL, false);
		}

		/// <summary>
		/// Play the animation for the Frozen effect
		/// </summary>
		public void PlayFrozenIdle()
		{
			animator.SetBool(FROZEN_IDLE_BOOL, true);
        }

		/// <summary>
		/// Stop the animation for the Frozen effect
		/// </summary>
		public void StopFrozenIdle()
		{
			animator.SetBool(FROZEN_IDLE_BOOL, false);
		}

		/// <summary>
		/// Play the animation for finish cinematic
		/// </summary>
		/// <param name="position">vechile position</param>
		public void PlayFinishAnimation(int position)
		{
			// The position is set before the trigger so that transitions leaving on the trigger
			// can already read it.
			animator.SetInteger(FINISHPOSITION_INT, position);
			animator.SetTrigger(STARTFINISHCINEMATEC_TRIGGER);
		}

		/// <summary>
		/// Play the animation for left bump
		/// </summary>
		public void PlayLeftBump()
		{
			animator.SetTrigger(BUMP_LEFT_TRIGGER);
		}

		/// <summary>
		/// Play the animation for right bump
		/// </summary>
		public void PlayRightBump()
		{
			animator.SetTrigger(BUMP_RIGHT_TRIGGER);
		}

		/// <summary>
		/// Play the animation for when the vehicle explodes
		/// </summary>
		public void PlayExplode()
		{
			animator.SetTrigger(EXPLODE_TRIGGER);
		}

		/// <summary>
		/// Play the animation for when the vehicle lands on the ground
		/// </summary>
		/// <param name="fallDistance">The distance, in meters, of the fall</param>
		public void PlayLand(float fallDistance)
		{
			// Example: a fall of 15 gives 1, and a fall of 3 gives 0.2.
			animator.SetFloat(FALL_DISTANCE_VALUE, fallDistance / MAX_FALL_DISTANCE);
			animator.SetTrigger(LAND_TRIGGER);
		}

		/// <summary>
		/// Enable the Bull charge on the vehicle
		/// </summary>
		public void PlayActivateBull()
		{
			animator.SetBool(BULL_ACTIVATE_BOOL, true);
		}

		/// <summary>
		/// Play the animation for bull charge
		/// </summary>
		public void PlayBullCharge()
		{
			animator.SetTrigger(BULL_ATTACK_TRIGGER);
		}

		/// <summary>
		/// Disable the Bull charge on the vehicle
		/// </summary>
		public void PlayDeactivateBull()
		{
			animator.SetBool(BULL_ACTIVATE_BOOL, false);
		}
	}
}
