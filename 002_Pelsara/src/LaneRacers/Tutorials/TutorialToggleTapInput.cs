/*
 * Track trigger that enables or disables tap input on the race's player controller, according to
 * tapEnabled, when the player's vehicle enters.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Tutorials {
public class TutorialToggleTapInput : TutorialTrigger {
    [SerializeField] private bool tapEnabled;

    protected override void OnTrigger() {
        if (tapEnabled) {
            raceController.PlayerController.EnableTap();
        }
        else {
            raceController.PlayerController.DisableTap();
        }
    }
}
}
