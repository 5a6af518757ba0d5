/*
 * Runs the main menu after first processing missed tutorial rewards. A first-run player is walked
 * through character select and comics. Comic one or two ends in a race start, while comic three
 * leads to a signup window. Closing that window clears the first-run flag and falls into the
 * regular path. The regular path creates a cup, announces a finished cup or claims unclaimed
 * rewards, and opens the menu window along the way.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.UI;

namespace Pelsara.LaneRacers.StateMachine.Game
{
    public class MenuState : GameState
    {
	    [Inject]
		private CupsService cupsService;

	    [Inject]
		private TutorialService tutorialService;

	    [Inject]
		private RewardService rewardService;

		/// <summary>
		/// These windows are kept in fields so the hide handlers can unsubscribe from the same
		/// instances.
		/// </summary>
		private IWindow characterSelectWindow;
		private IWindow signupWindow;

        // Fields ----------------------------------------------------------------

        private ComicPlayerWindow comicPlayerWindow;
	    /// <summary>
	    /// Set when the menu window opens and cleared on exit, so repeated ShowMenuWindow calls in
	    /// one visit open it once.
	    /// </summary>
	    private bool menuWindowShown;

        // Properties ------------------------------------------------------------

        private ComicPlayerWindow ComicPlayerWindow
        {
            get
            {
                // The window is looked up on first use and then cached for the life of this state
                // object.
                if (comicPlayerWindow == null) comicPlayerWindow = WindowID.ComicPlayer.GetWindow<ComicPlayerWindow>();
                return comicPlayerWindow;
            }
        }

        // State API -------------------------------------------------------------

        protected override void EnterState()
        {
            rewardService.ProcessMissedTutorialRewards();
            if (!PlayerDataService.PlayerData.IsFirstRun)
            {
                ExecuteRegularRun();
            }
            else
            {
                ExecuteFirstRun();
            }
        }

        // Tutorial Run --------------------------------------------------------------

        private void ExecuteFirstRun()
        {
            characterSelectWindow = WindowID.CharacterSelectWindow.GetWindow();

			// Tutorial progress picks the step. With no first race done, character select is
			// shown. With the first race done but not the second, comic two is shown. With both
			// done, comic three is shown.
			if (!tutorialService.DidCompleteTutorial(TutorialId.FirstRace))
            {
                ShowCharacterSelectWindow();
            }
			else if (!tutorialService.DidCompleteTutorial(TutorialId.SecondRace))
            {
                ShowComicTwo();
            }
            else
            {
                ShowComicThree();
            }
        }

        // Character Select -----------------------------------------------------

        private void ShowCharacterSelectWindow()
        {
            // The handler removes itself when it runs, so one hide of the window opens comic one
            // only once.
            characterSelectWindow.OnHideEvent += OnCharacterSelectWindowHide;
            characterSelectWindow.Open();
        }

        private void OnCharacterSelectWindowHide(IWindow window)
        {
            characterSelectWindow.OnHideEvent -= OnCharacterSelectWindowHide;

            ComicPlayerWindow.OpenComic(ComicPlayerWindow.Comic.First, OnComicOneClosed);
        }

        // Comic One -----------------------------------------------------

        private void OnComicOneClosed()
        {
            StateMachine.DoTransition<StartRaceTransition>();
        }

        // Comic Two -----------------------------------------------------

        private void ShowComicTwo()
        {
            ComicPlayerWindow.OpenComic(ComicPlayerWindow.Comic.Second, OnComicTwoClosed);
        }

        private void OnComicTwoClosed()
        {
            StateMachine.DoTransition<StartRaceTransition>();
        }

        // Comic Three ---------------------------------------------------------------

        private void ShowComicThree()
        {
            ComicPlayerWindow.OpenComic(ComicPlayerWindow.Comic.Third, OnComicThreeClosed);
        }

        private void OnComicThreeClosed()
        {
            signupWindow = WindowID.SignupWindow.GetWindow();
            signupWindow.OnHideEvent += OnSignupWindowHide;
            signupWindow.Open();
        }

        private void OnSignupWindowHide(IWindow window)
        {
	        signupWindow.OnHideEvent -= OnSignupWindowHide;

	        // Clearing the flag and marking the data dirty makes the next menu entry take the
	        // regular path.
	        PlayerDataService.PlayerData.IsFirstRun = false;
			PlayerDataService.SetDirty();

			ExecuteRegularRun();
        }

        // Regular Run ---------------------------------------------------------------

        private void ExecuteRegularRun()
        {
	        ShowWindows();
        }

        private void ShowWindows()
        {
	        // There are three cases. With no active cup, a cup is created. With a finished cup,
	        // the menu and the cup-end popup are shown, and a new cup is created only after that
	        // popup is hidden. Otherwise the menu opens and unclaimed rewards are claimed.
	        if (!cupsService.HasActiveCup())
	        {
		        CreateCup();
	        }
			else if (cupsService.IsActiveCupOver())
	        {
		        ShowMenuWindow();
		        IWindow cupEndWindow = WindowService.GetWindow(WindowID.CupEndWindowPopup);
		        cupEndWindow.OnHiddenEvent += OnCupEndWindowPopupHidden;
		        WindowService.Open(cupEndWindow, false);
		        cupsService.DispatchCupEndedEvent();
	        }
			else
	        {
		        ShowMenuWindow();
				cupsService.ClaimUnclaimedRewards();
	        }
		}

        private void OnCupEndWindowPopupHidden(IWindow cupEndWindow)
        {
	        cupEndWindow.OnHiddenEvent -= OnCupEndWindowPopupHidden;

	        CreateCup();
        }

        private void CreateCup()
        {
			cupsService.CreateNewCup();
	        // CreateNewCup can leave no active cup. In that case a locked cup is made and the menu
	        // window is opened directly, without setting menuWindowShown.
	        if (cupsService.HasActiveCup())
	        {
				ShowMenuWindow();
		        WindowService.Open(WindowID.CupStartWindowPopup, false);
			}
			else
			{
				cupsService.CreateLockedCup();
				WindowService.Open(WindowID.MenuWindow, false);
			}
        }

        private void ShowMenuWindow()
        {
	        if (menuWindowShown) return;
			menuWindowShown = true;
	        WindowService.Open(WindowID.MenuWindow, false);
        }

        protected override void ExitState()
        {
	        // Resetting the flag lets the next visit open the menu window again.
	        menuWindowShown = false;
			WindowService.Close(WindowID.MenuWindow, false);
			base.ExitState();
        }
    }
}
