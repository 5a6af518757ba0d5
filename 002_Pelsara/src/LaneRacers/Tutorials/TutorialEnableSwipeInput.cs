/*
 * When the tutorial trigger fires, lets the player controller accept swipes in the configured
 * direction.
 */
using Pelsara.LaneRacers.InputSystem;
using UnityEngine;

namespace Pelsara.LaneRacers.Tutorials {
    public class TutorialEnableSwipeInput : TutorialTrigger {

        [SerializeField]
        protected SwipeDirection swipeDirection;

        protected override void OnTrigger() {
            this.raceController.PlayerController.EnableSwipeDirection(this.swipeDirection);
        }
    }
}
