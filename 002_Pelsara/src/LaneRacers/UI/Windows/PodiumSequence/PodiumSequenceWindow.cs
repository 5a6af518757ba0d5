/*
 * Runs the post-race podium: it resets every step, works out the cup situation once, then plays
 * each configured step in array order, letting the player hold the mouse button to speed the
 * sequence up. For each step it calls Setup and PrepareForAnimation, plays its entry if
 * NeedToBeDisplayed is true, plays its exit when it is displayed but does not stay on screen, and
 * waits IntervalAfterHidden. After the last step it restores the time scale, shows the continue
 * button and, when that is clicked, moves the game state machine on to the rewards.
 */
using System.Collections;
using Pelsara.LaneRacers.UI.Generic;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Time;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.UI.Widgets;
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Windows.PodiumSequence
{
    public class PodiumSequenceWindow : Framework.UserInterface.Window, IOnWindowInitialized, IOnWindowShow
    {
        [Inject] private ITimeScaleController timeScaleService;
        [Inject] private GameStateMachine gameStateMachine;
        [Inject] private BasePlayerDataService playerDataService;
        [Inject] private RaceController raceController;
        [Inject] private CompetitionService competitionService;
        [Inject] private CupsService cupsService;

        [SerializeField] private BaseAnimationItemGUI[] baseAnimationItemGUIs;
        [SerializeField] private Button tapToConfintueButton;

        /// <summary>
        /// Kept so a new OnWindowShow can stop the sequence still running from an earlier show.
        /// </summary>
        private Routine showRoutine;
        private Routine speedUpRoutine;
        
        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }
        
        private IEnumerator ShowEnumerator()
        {
            tapToConfintueButton.gameObject.SetActive(false);

            ResetToHidden();
            // Runs alongside the sequence and is stopped once all steps are done.
            speedUpRoutine = Routine.Start(SpeedUpEnumerator(), this);

            // Set Setup settings
            bool isCupActive = cupsService.HasActiveCup();
            bool isQualifyingForNextLeague = playerDataService.PlayerData.CupData.ActiveChallenge != null && playerDataService.PlayerData.CupData.ActiveChallenge.IsUnlocked();
            // Stays false while qualifying is already under way or while no cup is active.
            bool willStartQualifyingForNextLeague = false;

            if (isQualifyingForNextLeague == false)
            {
                if (isCupActive)
                { 
                    // Example: with a goal of 100 relative points and 120 final points the player
                    // starts qualifying; with 90 they do not.
                    willStartQualifyingForNextLeague = competitionService.GetPlayerCompetitor().CupProgressStep.FinalPoints >= playerDataService.PlayerData.CupData.GetRelativeMaxPointsInCurrentTier();   
                }
            }
            
            // Animate
            for (int i = 0; i < baseAnimationItemGUIs.Length; i++)
            {
                BaseAnimationItemGUI baseAnimationItemGUI = baseAnimationItemGUIs[i];
                // cupsService.CupCompleted is read again for each step, so it reflects changes
                // made by earlier steps in the loop.
                baseAnimationItemGUI.Setup(isCupActive, isQualifyingForNextLeague, willStartQualifyingForNextLeague, cupsService.CupCompleted);
                baseAnimationItemGUI.PrepareForAnimation();
                
                
                if (baseAnimationItemGUI.NeedToBeDisplayed)
                {
                    yield return baseAnimationItemGUI.AnimateInEnumerator();
                }

                if (baseAnimationItemGUI.StayOnScreen == false && baseAnimationItemGUI.NeedToBeDisplayed)
                {
                    yield return baseAnimationItemGUI.AnimateOutEnumerator();
                }

                // The wait runs for every step, including steps that were not displayed.
                yield return new WaitForSeconds(baseAnimationItemGUI.IntervalAfterHidden);
            }
            
            // AFTER
            speedUpRoutine.Stop();
            // Reset here too, so a button still held when the last step ends does not leave the
            // time scale at 3.
            timeScaleService.ResetTimeScale();
            tapToConfintueButton.gameObject.SetActive(true);
            yield return tapToConfintueButton.WaitForClick();
            gameStateMachine.DoTransition<PostRaceToRewardsTransition>();
        }

        private IEnumerator SpeedUpEnumerator()
        {
            while (true)
            {
                // Polled once per frame: pressing the primary mouse button sets the time scale to
                // 3, releasing it resets it.
                if (Input.GetMouseButtonDown(0))
                {
                    timeScaleService.SetTimeScale(3f);
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    timeScaleService.ResetTimeScale();
                }

                yield return null;
            }
        }

        void IOnWindowInitialized.OnWindowInitialized(Framework.UserInterface.Window window)
        {
            ResetToHidden();
        }

        private void ResetToHidden()
        {
            BaseAnimationItemGUI baseAnimationItemGUI;
            for (int i = 0; i < baseAnimationItemGUIs.Length; i++)
            {
                baseAnimationItemGUI = baseAnimationItemGUIs[i];
                baseAnimationItemGUI.ResetToHidden();
                // Every step's GameObject is made active after its reset, so its own components
                // can run during the sequence.
                baseAnimationItemGUI.gameObject.SetActive(true);
            }
        }

        void IOnWindowShow.OnWindowShow()
        {
            // Opens the top bar window with false passed, before the sequence starts.
            windowService.Reference.Open(WindowID.TopBarWindow, false);

            // Stops any sequence from an earlier show, so two sequences never drive the same steps
            // at once.
            if (showRoutine != null)
            {
                showRoutine.Stop();
            }

            if (speedUpRoutine != null)
            {
                speedUpRoutine.Stop();
                // Resets the time scale in case the earlier routine was stopped while the button
                // was held.
                timeScaleService.ResetTimeScale();
            }

            showRoutine = Routine.Start(ShowEnumerator(), this);
        }
    }
}
