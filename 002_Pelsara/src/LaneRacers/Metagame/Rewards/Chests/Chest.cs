/*
 * Plays a chest's animations by setting one of three Animator triggers: Open, Reset or Shake. The
 * methods only set triggers, so what each one shows depends on the Animator controller's
 * transitions.
 */
using UnityEngine;
using Animator = UnityEngine.Animator;

namespace Pelsara.LaneRacers.Metagame.Rewards.Chests
{
    public class Chest : MonoBehaviour
    {
        private const string OPEN_TRIGGER = "Open";
        private const string RESET_TRIGGER = "Reset";
        private const string SHAKE_TRIGGER = "Shake";
        [SerializeField] private Animator animator;

        public void OpenChest()
        {
            animator.SetTrigger(OPEN_TRIGGER);
        }

        public void Reset()
        {
            animator.SetTrigger(RESET_TRIGGER);
        }

        public void Shake()
        {
            animator.SetTrigger(SHAKE_TRIGGER);
        }
    }
}
