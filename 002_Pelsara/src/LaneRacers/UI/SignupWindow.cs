/*
 * Runs first-time player signup. The player types a name or gets one from a Facebook profile and
 * picks a flag; the finish button then stores both in player data, creates the player character on
 * the vehicle and closes the window. Facebook login events are subscribed in OnWindowShow and
 * removed in OnWindowHide, so their popups and the name fill-in only happen while the window is
 * shown. Player data is captured once in Awake and written through that reference, and the service
 * is marked dirty on finish and again on hide.
 */
using Facebook.Unity;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Social.Facebook;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Analytics.Events;
using Pelsara.LaneRacers.Audio;
using Pelsara.LaneRacers.Cinematics;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.UI.Cups;
using Pelsara.LaneRacers.UI.Widgets;
using Pelsara.Localizations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI
{
	public class SignupWindow : MonoBehaviour, IOnWindowShow, IOnWindowHide, IOnWindowInitialized
	{
		[Inject]
		private RaceController raceController;
		[Inject]
		private IWindowService windowService;
		[Inject]
		private GameStateMachine gameStateMachine;
		[Inject]
		private CinematicController cinematicController;
		[Inject]
		private BasePlayerDataService playerDataService;
		[Inject]
		private FacebookService facebookService;
		[Inject]
		private PlayerLevelService playerLevelService;
		[Inject]
		private IEventTracker globalDispatcher;
		[Inject]
		private MusicController musicController;
		[Inject]
		private AnalyticsService analyticsService;
		
		[SerializeField]
		private ButtonSubPrefab finishButton;
		private Button finishButtonButton;
		[SerializeField]
		private TMP_InputField nameInputField;
		[SerializeField]
		private FlagSelect flagSelect;
		[SerializeField]
		private CupTitleGUISubPrefab cupTitleGuiSubPrefab;

		[System.NonSerialized]
		private PlayerData playerData;
		private ComicPlayerWindow comicWindow;

		private void Awake()
		{
			ServiceInjector.InjectInto(this);
			finishButton.Instance.OnClickEvent += OnFinishButtonClick;
			finishButtonButton = finishButton.InstanceGameObject.GetComponent<Button>();
			// Stays disabled until OnTextChanged sees a non-empty name.
			finishButtonButton.interactable = false;
			playerData = playerDataService.PlayerData;
			nameInputField.onValueChanged.AddListener(OnTextChanged);
		}

		private void OnLoginSuccess()
		{
			// With only a message, both popup buttons are hidden, so this stays up until the
			// success handler hides it or a failure popup replaces it.
			SimplePopupWindow.Show("Loading user data");
		}

		private void OnUserDataLoadedFailed(IResult response)
		{
			SimplePopupWindow.Show("Loading user data failed!", "OK", null);
		}

		private void OnUserDataLoadedSuccess(FacebookUser facebookUser)
		{
			SimplePopupWindow.Hide();
			// Setting the text fires onValueChanged, which enables the finish button for a
			// non-empty name.
			nameInputField.text = facebookUser.Name;
			playerData.FacebookUser = facebookUser;
		}

		private void OnFinishButtonClick()
		{
			// Whitespace-only names enable the button but are rejected here; the name that is
			// stored is not trimmed.
			if (nameInputField.text.Trim().Length == 0)
				return;

			playerData.UserName = nameInputField.text;
			playerData.UserLocale = flagSelect.SelectedLocale;
			playerDataService.SetDirty();
			
			// The character is created first, then read back through PlayerCharacter and attached
			// to the player vehicle.
			raceController.AddPlayerCharacter();
			raceController.PlayerVehicle.AddCharacter(raceController.PlayerCharacter);
			windowService.Close(WindowID.SignupWindow);
			analyticsService.AddEvent(new InitialSurveyAnalyticsEvent());
		}

		void IOnWindowShow.OnWindowShow()
		{
			cinematicController.PlayCinematic(CinematicType.MenuCinematic);
			facebookService.OnLoginSuccessEvent += OnLoginSuccess;
			facebookService.OnLoginFailEvent += OnLoginFailed;
			facebookService.OnLocalUserLoadedSuccessEvent += OnUserDataLoadedSuccess;
			facebookService.OnLocalUserLoadFailEvent += OnUserDataLoadedFailed;
			cupTitleGuiSubPrefab.Instance.CupTierGuiSubPrefab.Instance.SetTier(-1);
			nameInputField.Select();
		}

		private void OnLoginFailed(IResult response) 
		{
			SimplePopupWindow.Show("Login failed!", "OK", null);
		}

		public void OnWindowHide()
		{
			raceController.PlayerVehicle.VisualsController.Refresh();
			playerDataService.SetDirty();
			facebookService.OnLoginSuccessEvent -= OnLoginSuccess;
			facebookService.OnLoginFailEvent -= OnLoginFailed;
			facebookService.OnLocalUserLoadedSuccessEvent -= OnUserDataLoadedSuccess;
			facebookService.OnLocalUserLoadFailEvent -= OnUserDataLoadedFailed;
		}

		void IOnWindowInitialized.OnWindowInitialized(Window window)
		{
			comicWindow = windowService.GetWindow<ComicPlayerWindow>(WindowID.ComicPlayer);
		}

		private void OnTextChanged(string value)
		{
			// Example: typing "  " enables the button, since only null or empty text disables it.
			finishButtonButton.interactable = !string.IsNullOrEmpty(value);
		}
  }
}
