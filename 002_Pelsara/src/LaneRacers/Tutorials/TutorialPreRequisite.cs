/*
 * Base component for extra conditions that a UiTutorial checks before triggering.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Tutorials {
public abstract class TutorialPreRequisite : MonoBehaviour {
    public abstract bool PreRequisitesMet();
}
}
