/*
 * Lets the player pick one of two characters inside a choose-character cinematic, then commits the
 * pick. Showing the window starts the cinematic and preselects Daniel. The two select buttons only
 * change the local selection and the cinematic's highlight. Finishing writes the choice to player
 * data, reports gender to analytics, marks player data dirty, adds the player character to the
 * race and seats it in the player vehicle, then closes the window. The cinematic reference is
 * fetched in OnWindowInitialized and is used by the select handlers.
 */
using System;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Analytics.Data;
using Pelsara.LaneRacers.Analytics.Events;
using Pelsara.LaneRacers.Audio;
using Pelsara.LaneRacers.Cinematics;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.Framework.Social.Facebook;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI
{
	public class CharacterSelectWindow : MonoBehaviour, IOnWindowShow, IOnWindowHide, IOnWindowInitialized
	{
		private enum Selection
		{
			None,
			Male,
			Female
		}

		[Inject] private RaceController raceController;
		[Inject] private IWindowService windowService;
		[Inject] private GameStateMachine gameStateMachine;
		[Inject] private CinematicController cinematicController;
		[Inject] private BasePlayerDataService playerDataService;
		[Inject] private FacebookService facebookService;
		[Inject] private PlayerLevelService playerLevelService;
		[Inject] private IEventTracker globalDispatcher;
		[Inject] private MusicController musicController;
		[Inject] private AnalyticsService analyticsService;

		[SerializeField] private Button selectDanielButton;
		[SerializeField] private Button selectStaceyButton;
		[SerializeField] private Button finishButton;

		/// <summary>
		/// Cached in Awake; the finish handler writes SelectedCharacter through it and then calls
		/// SetDirty.
		/// </summary>
		[NonSerialized] private PlayerData playerData;

		private Selection currentSelection;
		private ChooseCharacterCinematic cinematic;

		private void Awake()
		{
			ServiceInjector.InjectInto(this);

			selectDanielButton.onClick.AddListener(OnSelectDanielButton);
			selectStaceyButton.onClick.AddListener(OnSelectStaceyButton);
			finishButton.onClick.AddListener(OnFinishButtonClick);

			playerData = playerDataService.PlayerData;
		}

		private void OnFinishButtonClick()
		{
			switch (currentSelection)
			{
				case Selection.None:
					// With no choice made, the click is ignored and the window stays open.
					return;
				case Selection.Male:
					playerData.SelectedCharacter = CharacterConfig.Daniel;
					break;
				case Selection.Female:
					playerData.SelectedCharacter = CharacterConfig.Stacey;
					break;
			}
			// Any character other than Daniel is reported as Female.
			analyticsService.SetGender(playerData.SelectedCharacter == CharacterConfig.Daniel ? AnalyticsGender.Male : AnalyticsGender.Female);

			playerDataService.SetDirty();
			
			// The character added here is then read back through PlayerCharacter and seated in the
			// player vehicle, so these two calls keep this order.
			raceController.AddPlayerCharacter();
			raceController.PlayerVehicle.AddCharacter(raceController.PlayerCharacter);
			
			windowService.Close(WindowID.CharacterSelectWindow, false);
		}

		void IOnWindowShow.OnWindowShow()
		{
			cinematicController.PlayCinematic(CinematicType.ChooseCharacterCustomization, null);
			// Preselects Daniel, so Finish has a choice as soon as the window is shown.
			OnSelectDanielButton();
		}

		public void OnWindowHide()
		{
			raceController.PlayerVehicle.VisualsController.Refresh();
			cinematicController.StopCinematic(CinematicType.ChooseCharacterCustomization, true);

			playerDataService.SetDirty();
		}

		private void OnSelectDanielButton()
		{
			currentSelection = Selection.Male;
			cinematic.SelectMale();
		}

		private void OnSelectStaceyButton()
		{
			currentSelection = Selection.Female;
			cinematic.SelectFemale();
		}

		void IOnWindowInitialized.OnWindowInitialized(Window window)
		{
			cinematic = (ChooseCharacterCinematic) cinematicController.GetCinematic(CinematicType.ChooseCharacterCustomization);
		}
	}
}
