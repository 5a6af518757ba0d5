/*
 * Decides which cup preview widget the pre-race window shows and hides it once the race starts.
 * When shown, the window hides both widgets through Hide(false) and subscribes to the start of the
 * PlayTransition. It shows one widget only after the FirstReward tutorial is done and a cup is
 * active. Show and Hide pick the widget from the active challenge: unlocked uses the challenge
 * widget, locked uses tier progress. A null active challenge counts as a completed cup, and then
 * neither widget is touched.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.UI.Widgets;
using Pelsara.LaneRacers.UI.Widgets.TierProgress;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class CupRewardPreviewPanel : MonoBehaviour, IOnWindowInitialized, IOnWindowShow, IOnWindowHide
    {
        [Inject] private GameStateMachine gameStateMachine;
        [Inject] private BasePlayerDataService playerDataService;
        [Inject] private TutorialService tutorialService;
        [Inject] private CupsService cupsService;

        [SerializeField] private ActiveChallengeWidgetSubPrefab activeChallengeWidget;
        [SerializeField] private TierProgressGUISubPrefab tierProgressGUISubPrefab;

        public void OnWindowInitialized(Window window)
        {
            ServiceInjector.InjectInto(this);
        }

        public void OnWindowHide()
        {
            // Removing the handler on hide keeps a later play transition from reaching this panel
            // while its window is closed.
            gameStateMachine.GetTransition<PlayTransition>().OnStartTransitionEvent -= OnPlayTransition;
        }

        public void OnWindowShow()
        {
            gameStateMachine.GetTransition<PlayTransition>().OnStartTransitionEvent += OnPlayTransition;
            // Both widgets start hidden on every show, so a previous visit never leaves one on
            // screen.
            tierProgressGUISubPrefab.Instance.Hide(false);
            activeChallengeWidget.Instance.Hide(false);

            bool conditions =
                tutorialService.DidCompleteTutorial(TutorialId.FirstReward)
                && cupsService.HasActiveCup();

            if (conditions)
            {
                Show();
            }
        }

        private void OnPlayTransition()
        {
            this.Hide();
        }

        private bool CupCompleted()
        {
            // A null active challenge is read as the cup being finished.
            return null == this.playerDataService.PlayerData.CupData.ActiveChallenge;
        }

        /// <summary>
        /// Show and Hide must come after the CupCompleted check, because they dereference
        /// ActiveChallenge.
        /// </summary>
        private void Show()
        {
            if (this.CupCompleted())
            {
                return;
            }

            if (this.playerDataService.PlayerData.CupData.ActiveChallenge.IsUnlocked())
            {
                activeChallengeWidget.Instance.Show();
            }
            else
            {
                tierProgressGUISubPrefab.Instance.Show();
            }
        }

        private void Hide()
        {
            if (this.CupCompleted())
            {
                return;
            }

            // Chooses the widget by the challenge's current unlock state, just as Show does.
            if (this.playerDataService.PlayerData.CupData.ActiveChallenge.IsUnlocked())
            {
                activeChallengeWidget.Instance.Hide();
            }
            else
            {
                tierProgressGUISubPrefab.Instance.Hide();
            }
        }
    }
}
