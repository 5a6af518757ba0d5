/*
 * Turns touch swipes and taps from the injected TouchService into vehicle inputs. Each swipe
 * direction and the tap can be muted here, on top of the per-type gates in the base class. Dispose
 * unsubscribes from the touch events.
 */
namespace Pelsara.LaneRacers.Gameplay
{
	using Framework.Core.ServiceLocator;
	using Pelsara.LaneRacers.InputSystem;
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public class VehiclePlayerInputController : VehicleInputController
	{
		[Inject]
		private TouchService touchService;

		private bool ignoreTap;
		private List<SwipeDirection> ignoredSwipeDirections = new List<SwipeDirection>();

		public VehiclePlayerInputController()
		{
			// The base constructor runs before this body, so its InjectInto call has already run
			// when these handlers are attached.
			touchService.OnSwipeDirectionEvent += OnSwipeDirectionEvent;
			touchService.OnTapEvent += OnTapEvent;
		}

		void OnTapEvent(Vector2 position)
		{
			if (ignoreTap)
			{
				return;
			}

			DispatchInput(VehicleInputType.Tap);
		}

		public override void Dispose()
		{
			base.Dispose();
			touchService.OnSwipeDirectionEvent -= OnSwipeDirectionEvent;
			touchService.OnTapEvent -= OnTapEvent;
		}

		private void OnSwipeDirectionEvent(SwipeDirection direction)
		{
			// A muted direction is dropped here, before the base class's own check.
			if (ignoredSwipeDirections.Contains(direction))
			{
				return;
			}

			// Any other direction value dispatches nothing.
			if (direction == SwipeDirection.Left)
			{
				DispatchInput(VehicleInputType.Left);
			}
			else if (direction == SwipeDirection.Right)
			{
				DispatchInput(VehicleInputType.Right);
			}
			else if (direction == SwipeDirection.Up)
			{
				DispatchInput(VehicleInputType.Up);
			}
			else if (direction == SwipeDirection.Down)
			{
				DispatchInput(VehicleInputType.Down);
			}
		}

		public void DisableSwipes()
		{
			DisableSwipeDirection(SwipeDirection.Down);
			DisableSwipeDirection(SwipeDirection.Left);
			DisableSwipeDirection(SwipeDirection.Right);
			DisableSwipeDirection(SwipeDirection.Up);
		}

		public void EnableSwipes()
		{
			EnableSwipeDirection(SwipeDirection.Down);
			EnableSwipeDirection(SwipeDirection.Left);
			EnableSwipeDirection(SwipeDirection.Right);
			EnableSwipeDirection(SwipeDirection.Up);
		}

		public void DisableSwipeDirection(SwipeDirection direction)
		{
			// The duplicate check matters because List.Remove deletes only one occurrence, so a
			// single EnableSwipeDirection call fully unmutes a direction.
			if(ignoredSwipeDirections.Contains(direction))
			{
				return;
			}

			this.ignoredSwipeDirections.Add(direction);
		}

		public void EnableSwipeDirection(SwipeDirection direction)
		{
			this.ignoredSwipeDirections.Remove(direction);
		}

		public void DisableTap()
		{
			ignoreTap = true;
		}

		public void EnableTap()
		{
			ignoreTap = false;
		}
	}
}
