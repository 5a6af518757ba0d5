/*
 * Follower state that tweens the lane position from its value on entry to the target a subclass
 * gives, over 0.12 seconds, while still moving forward through the base class. It then returns to
 * MoveForwardState via FollowTrackTransition.
 */
using DG.Tweening;
using Pelsara.LaneRacers.Blocks;
using UnityEngine;

namespace Pelsara.LaneRacers.TrackFollowerStates
{
	public class SwitchLaneState : MoveForwardState
	{
		protected Tween switchLaneTween;

		protected virtual float TargetLanePosition()
		{
			return 0;
		}

		protected virtual TrackLane TargetLane()
		{
			return (TrackLane)this.TargetLanePosition();
		}

		protected override void EnterState()
		{
			base.EnterState();
			var controller = this.StateMachine.FollowController.PositionController;
			var startValue = controller.TrackLanePosition;
			
			// The getter returns the value captured at entry.
			this.switchLaneTween = DOTween.To(() => { return startValue; }, 
				this.UpdateTween, this.TargetLanePosition(), 0.12f)
				.SetEase(Ease.OutQuad)
				.OnComplete(this.OnTweenComplete);
		}

		protected void UpdateTween(float value)
		{
			var controller = this.StateMachine.FollowController.PositionController;
			controller.TrackLanePosition = value;
		}

		protected virtual void OnTweenComplete()
		{
			this.StateMachine.DoTransition<FollowTrackTransition>();
		}

		protected override void ExitState()
		{
			base.ExitState();
			if (this.switchLaneTween !=null)
			{
				// Killed without completing, so OnTweenComplete cannot fire after the state is
				// left, for example when a new switch interrupts this one.
				this.switchLaneTween.Kill(false);
			}
			this.switchLaneTween = null;
		}
	}


}
