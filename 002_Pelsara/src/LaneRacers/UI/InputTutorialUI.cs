/*
 * Holds one tutorial's animation and time-scale settings and decides when it is complete:
 * StartTutorial plays the configured animator state if an animator is set, and OnPlayerInput calls
 * the completion action for matching inputs.
 */
using DG.Tweening;
using Pelsara.LaneRacers.Gameplay;
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class InputTutorialUI : MonoBehaviour
    {
        public float TargetTimeScale;
        public float TimeScaleLerpDuration = .8f;

        public Animator animator;

        [SerializeField] string animationStateKey;
        [SerializeField] VehicleInputType[] waitForInputs;

        public void StartTutorial()
        {
            if (animator != null)
            {
                animator.Play(animationStateKey);
            }
        }

        public void OnPlayerInput(VehicleInputType data, Action tutorialComplete)
        {
            
            // The action runs once per matching entry, so a repeated entry fires it again, and an
            // empty list never completes.
            for (var i = 0; i < waitForInputs.Length; i++)
            {
                if (data == waitForInputs[i])
                {
                    tutorialComplete.Invoke();
                }
            }
        }
    }

}
