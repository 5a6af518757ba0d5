/*
 * When the tutorial trigger fires, stops the player controller from accepting swipes in the
 * configured direction.
 */
using Pelsara.LaneRacers.InputSystem;
using UnityEngine;

namespace Pelsara.LaneRacers.Tutorials {
    public class TutorialDisableSwipeInput : TutorialTrigger {

        [SerializeField]
        protected SwipeDirection swipeDirection;

        protected override void OnTrigger() {
            this.raceController.PlayerController.DisableSwipeDirection(this.swipeDirection);
        }
    }
}
