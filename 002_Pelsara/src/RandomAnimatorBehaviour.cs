/*
 * Writes a fresh random value between 0 and 1 into an Animator float once each time the chosen
 * layer starts a transition.
 */
using UnityEngine;

public class RandomAnimatorBehaviour : MonoBehaviour {

    [SerializeField] private string randomFloatID = "random";
    [SerializeField] private int layer;

    private Animator animator;
    private bool assigned;

    private void Awake() {
        animator = GetComponent<Animator>();

        // Without an Animator the component removes itself, so Update never runs.
        if (animator == null) {
            Destroy(this);
        }
    }

    private void Update() {
        // The assigned flag limits this to one value per transition and resets when the transition
        // ends.
        if (animator.IsInTransition(layer)) {
            if (!assigned) {
                SetRandomValue();
                assigned = true;
            }
        }
        else {
            if (assigned) assigned = false;
        }
    }

    private void SetRandomValue() {
        animator.SetFloat(randomFloatID, Random.Range(0f, 1f));
    }
}
