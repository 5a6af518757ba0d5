/*
 * Builds and rebuilds a race when the game changes state. The initialize transition and cloud data
 * loading create the player character and pick a track, while the reset transition only picks a
 * track. SelectTrack chooses a tutorial, test or generated track. InitializeRaceTrack then builds
 * the track, spawns AI vehicles from the competition service, adds the player vehicle with its
 * character and places every vehicle relative to the start line. Vehicles holds both AI and player
 * vehicles, AiVehicles only the AI ones, and both are cleared and refilled for each new track.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.AI;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.TrackGeneration;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Pelsara.LaneRacers.Gameplay
{
	/// <summary>
	/// This is the main controller of an instance of a race. It is responsible for
	/// setting up and starting the "race" itself and telling systems to self-destruct/cleanup
	/// at the end of the race.
	/// </summary>
	public class RaceController : MonoBehaviour
	{
		/// <summary>
		/// List of AI controllers currently in the enviornment
		/// </summary>
		private List<VehicleAiInputController> aiControllers;

		/// <summary>
		/// Used while the FirstRace tutorial is not completed; FormerlySerializedAs keeps values
		/// serialized under the name tutorialTrack.
		/// </summary>
		[SerializeField]
		[FormerlySerializedAs("tutorialTrack")]
		private TrackDefinition firstTutorialTrack;

		[SerializeField]
		private TrackDefinition secondTutorialTrack;

		/// <summary>
		/// When this is assigned and both tutorials are done, this fixed track is used instead of
		/// random generation.
		/// </summary>
		[SerializeField]
		private TrackDefinition testTrack;

		/// <summary>
		/// One style is picked at random for each generated track, so the array needs at least one
		/// entry.
		/// </summary>
		[SerializeField]
		private TrackSettings[] trackSettings;

		/// <summary>
		/// Reference to current race track
		/// </summary>
		private TrackDefinition currentTrack;

		/// <summary>
		/// The controller that is driving the player
		/// </summary>
		public VehiclePlayerInputController PlayerController { get; private set; }

		/// <summary>
		/// List of all Ai and Player vehicles in the race
		/// </summary>
		public List<Vehicle> Vehicles { get; private set; }

		/// <summary>
		/// List of Ai vehicles in the race
		/// </summary>
		public List<Vehicle> AiVehicles { get; private set; }

		[Inject]
		private Pelsara.LaneRacers.StateMachine.Game.GameStateMachine gameStateMachine;

		[Inject]
		private VehicleFactory vehicleFactory;

		[Inject]
		private TrackManager trackManager;

		[Inject]
		private BasePlayerDataService playerDataService;

		[Inject]
		private TutorialService tutorialService;

		private TrackGenerator trackGenerator;

		[Inject]
		private Pelsara.LaneRacers.EventTracking.IEventTracker globalDispatcher;

		public Vehicle PlayerVehicle { get; private set; }

		[Inject]
		private Pelsara.LaneRacers.Gameplay.Characters.CharacterFactory characterFactory;

		[Inject]
		private CompetitionService competitionService;

		public Character PlayerCharacter { get; private set; }

		public List<AICompetitor> AiCompetitors { get; private set; }

		/// <summary>
		/// While the player's completed race count is below this value, and the onboarding check in
		/// AddAIVehicles passes, AI vehicles use the last difficulty record.
		/// </summary>
		[SerializeField]
		private int racesWithTutorialDifficulty;

		public int RacesWithTutorialDifficulty
		{
			get { return racesWithTutorialDifficulty; }
		}

		/// <summary>
		/// Injection must run first because the state machine, dispatcher and services used below
		/// are injected fields; Destroy undoes the subscriptions made here.
		/// </summary>
		private void Awake()
		{
			ServiceInjector.InjectInto(this);

			trackGenerator = new TrackGenerator();
			PlayerController = new VehiclePlayerInputController();

			aiControllers = new List<VehicleAiInputController>();

			Vehicles = new List<Vehicle>();
			AiVehicles = new List<Vehicle>();

			AiCompetitors = new List<AICompetitor>();

			gameStateMachine.GetTransition<InitializeTransition>().OnStartTransitionEvent += OnGameInitalizeTransition;
			gameStateMachine.GetTransition<ResetTransition>().OnStartTransitionEvent += OnGameResetTransition;

			globalDispatcher.Listen<CloudDataLoadedEvent>(OnCloudDataLoaded);
		}

		private void InitializeRaceTrack()
		{
			// Select random track style
			TrackSettings trackStyle = trackSettings[UnityEngine.Random.Range(0, trackSettings.Length)];
			// Generate random track
			TrackDefinition trackDefinition = trackGenerator.GenerateNewTrack(trackStyle, GetDifficulty());

			// Setup the race
			InitializeRaceTrack(trackDefinition);
		}

		private DifficultyRecord GetDifficulty()
		{
			int level = playerDataService.PlayerData.Difficulty;

			// The clamp keeps the last record, which AddAIVehicles uses as the tutorial
			// difficulty, from being returned here; with 6 records, a saved level of 9 becomes 4.
			level = Mathf.Clamp(level, 0, DifficultySheet.Instance.Count - 2);

			return DifficultySheet.Instance[level];
		}

		private void InitializeRaceTrack(TrackDefinition definition)
		{
			// This is set first because PositionRacersAtStart reads AI start positions from
			// currentTrack.
			currentTrack = definition;
			// Setup and create new track
			trackManager.InitializeTrack(definition);

			// Setup positions of vehicles on track
			SetupVehicles(definition);
			// Places every vehicle again now that the player vehicle exists.
			PositionRacersAtStart();
		}

		private void SetupVehicles(TrackDefinition definition)
		{
			// Destroy old vehicles
			DestroyVehicles();
			// Fetched before AddAIVehicles, which reads AiCompetitors by the same index as
			// definition.AI, so the service must return at least AI.Length entries.
			AiCompetitors = competitionService.GetAiCompetitors(definition.AI.Length);
			// Setup new vehicles
			AddAIVehicles(definition);
			// Vehicles holds only AI vehicles here, so only they are placed; the player vehicle
			// positions itself in AddPlayerVehicle.
			PositionRacersAtStart();

			AddPlayerVehicle();
		}

		/// <summary>
		/// Destroys all AI and Player vehicles if they exist
		/// </summary>
		private void DestroyVehicles()
		{
			// The character is detached before its vehicle is destroyed, and AddPlayerVehicle
			// later reattaches the same PlayerCharacter object.
			if(PlayerVehicle != null)
			{
				PlayerVehicle.RemoveCharacter();
			}

			for(int i = 0; i < Vehicles.Count; ++i)
			{
				Vehicle vehicle = Vehicles[i];
				if(vehicle.IsPlayer())
				{
					globalDispatcher.Dispatch(this, new PlayerVehicleDisposedEvent(vehicle));
				}
				else
				{
					globalDispatcher.Dispatch(this, new AiVehicleDisposedEvent(vehicle));
				}

				// Destroy with an argument resolves to Unity's Object.Destroy, not to this class's
				// parameterless private Destroy.
				Destroy(Vehicles[i].gameObject);
			}

			Vehicles.Clear();
			AiVehicles.Clear();
			PlayerVehicle = null;
		}
		/// <summary>
		/// Adds the player vehicle into the race
		/// </summary>
		public void AddPlayerVehicle()
		{
			// An existing player vehicle is removed from Vehicles and its disposal is announced
			// before the new one is created; AiVehicles is left unchanged.
			if(PlayerVehicle != null)
			{
				Vehicles.Remove(PlayerVehicle);
				globalDispatcher.Dispatch(this, new PlayerVehicleDisposedEvent(PlayerVehicle));
				Destroy(PlayerVehicle.gameObject);
			}

			var ai = competitionService.PlayerCompetitor;

			PlayerVehicle = vehicleFactory.GetPlayerVehicle(ai);
			PlayerVehicle.name = "PlayerCar";

			Vehicles.Add(PlayerVehicle);
			PlayerController.SetVehicle(PlayerVehicle);
			// The player always starts in the center lane at offset 0 from the start line.
			PositionPlayerVehicleAtStart(PlayerVehicle);

			PlayerVehicle.AddCharacter(PlayerCharacter);

			// Dispatched last, after the vehicle is registered, positioned and carrying the
			// character.
			globalDispatcher.Dispatch(this, new PlayerVehicleInitEvent(PlayerVehicle, PlayerController)); 
		}

		/// <summary>
		/// Adds the Ai Vehicles into the race
		/// </summary>
		public void AddAIVehicles(TrackDefinition definition)
		{
			// When this returns true and CompletedRaces is below RacesWithTutorialDifficulty,
			// every AI in the loop gets the last difficulty record.
			bool needsTutorialAI = tutorialService.DidCompleteOnboardingRaces();
			DifficultyRecord difficulty = GetDifficulty();
			// Get tutorial AI speed
			DifficultyRecord tutorialDifficulty = DifficultySheet.Instance[DifficultySheet.Instance.Count - 1];
			int playerLevel = playerDataService.PlayerData.PlayerLevel.Amount;
			// The product is truncated: a PickUpUse of 0.5 with 5 AIs gives 2, so the first two
			// AIs in definition order use pickups; a value of 0 turns pickups off for all of them.
			int numPickupUsingAis = (int)(difficulty.PickUpUse * definition.AI.Length);

			for(int i = 0; i < definition.AI.Length; i++)
			{
				DifficultyRecord recordToUse = difficulty;
				if(needsTutorialAI && playerDataService.PlayerData.CompletedRaces < RacesWithTutorialDifficulty)
				{
					recordToUse = tutorialDifficulty;
				}

				var ai = AiCompetitors[i];
				Vehicle aiVehicle = vehicleFactory.GetAiVehicle(playerLevel, definition.AI[i], recordToUse, ai);
				aiVehicle.name = "Ai " + i + " : " + definition.AI[i].VehicleConfig.name;

				Vehicles.Add(aiVehicle);
				AiVehicles.Add(aiVehicle);

				VehicleAiInputController controller = GetAIInputController();
				controller.SetVehicle(aiVehicle);
				controller.SetReactionTime(recordToUse.ReactionSpeed);
				controller.LookAheadDistance = recordToUse.LookAheadDistance;
				controller.UsePickups = numPickupUsingAis > 0;
				numPickupUsingAis--;

				globalDispatcher.Dispatch(this, new Events.AiVehicleInitEvent(aiVehicle));
			}
		}

		/// <summary>
		/// Reuses the first controller whose Vehicle compares equal to null; otherwise it creates a
		/// new one and keeps it in aiControllers so Destroy disposes it as well.
		/// </summary>
		private VehicleAiInputController GetAIInputController()
		{
			for(int i = 0; i < aiControllers.Count; i++)
			{
				if(aiControllers[i].Vehicle == null)
				{
					return aiControllers[i];
				}
			}

			var aiController = new VehicleAiInputController();
			aiControllers.Add(aiController);
			return aiController;
		}

		/// <summary>
		/// The nth AI vehicle found in Vehicles takes the nth AI start position, so the list order
		/// must match currentTrack.AI.
		/// </summary>
		private void PositionRacersAtStart()
		{
			int aiIndex = 0;
			for(int i = 0; i < Vehicles.Count; i++)
			{
				if(Vehicles[i].IsPlayer())
				{
					PositionPlayerVehicleAtStart(Vehicles[i]);
				}
				else
				{
					PositionVehicleAtStart(Vehicles[i], currentTrack.AI[aiIndex].StartPosition);
					aiIndex++;
				}
			}
		}

		private void PositionPlayerVehicleAtStart(Vehicle vehicle)
		{
			PositionVehicleAtStart(vehicle, 0, TrackLane.Center);
		}

		private void PositionVehicleAtStart(Vehicle vehicle, StartPosition startPosition)
		{
			var test = vehicle.StatsContainer[StatsType.MovementSpeed];
			// Pulls the vehicle back by 2.33 times its maximum movement speed; an offset of 10
			// with a max speed of 3 gives 10 - 6.99 = 3.01.
			float startOffset = startPosition.Offset - (test.GetMaxValue() * 2.33f);
			PositionVehicleAtStart(vehicle, startOffset, startPosition.Lane);
		}

		private void PositionVehicleAtStart(Vehicle vehicle, float startOffset, TrackLane lane)
		{
			StartLine lineInfo = trackManager.CurrentStartLine;
			// The offset is added to the start line's distance along its track, and the lane is
			// passed as its integer value.
			vehicle.PositionController.Place(lineInfo.Track, lineInfo.Distance + startOffset, (int)lane, lineInfo.IsAlignedForward);
		}

		/// <summary>
		/// This is a plain private method, not a Unity callback; OnDestroy calls it.
		/// </summary>
		private void Destroy()
		{
			// Undoes every subscription made in Awake, then disposes the player controller and
			// every pooled AI controller, idle ones included.
			gameStateMachine.GetTransition<InitializeTransition>().OnStartTransitionEvent -= OnGameInitalizeTransition;
			gameStateMachine.GetTransition<ResetTransition>().OnStartTransitionEvent -= OnGameResetTransition;

			globalDispatcher.Release<CloudDataLoadedEvent>(this);

			PlayerController.Dispose();
			for (int i = 0; i < aiControllers.Count; i++)
			{
				aiControllers[i].Dispose();
			}
		}

		private void OnDestroy()
		{
			Destroy();
		}

		private void OnCloudDataLoaded(CloudDataLoadedEvent obj)
		{
			// Cloud data loading runs the same setup as the initialize transition, rebuilding both
			// the character and the track.
			OnGameInitalizeTransition();
		}

		public void AddPlayerCharacter()
		{
			// Destroying an earlier character needs PlayerVehicle to exist; the new character is
			// attached only when AddPlayerVehicle runs.
			if(PlayerCharacter != null)
			{
				PlayerVehicle.RemoveCharacter();
				Destroy(PlayerCharacter.gameObject);
			}

			PlayerCharacter = characterFactory.GetPlayerCharacter();
		}

		private void OnGameInitalizeTransition()
		{
			// The character is created before SelectTrack because building the track ends with
			// AddPlayerVehicle attaching PlayerCharacter.
			AddPlayerCharacter();
			SelectTrack();
		}

		private void OnGameResetTransition()
		{
			SelectTrack();
		}

		private void SelectTrack()
		{
			// Tutorial tracks come first, in order, then an assigned test track, and only then a
			// generated one.
			if(!tutorialService.DidCompleteTutorial(TutorialId.FirstRace))
			{
				InitializeRaceTrack(firstTutorialTrack);
			}
			else if(!tutorialService.DidCompleteTutorial(TutorialId.SecondRace))
			{
				InitializeRaceTrack(secondTutorialTrack);
			}
			else if(testTrack != null)
			{
				InitializeRaceTrack(testTrack);
			}
			else
			{
				InitializeRaceTrack();
			}
		}

		/// <summary>
		/// Sorts and updates the the race positions of all the vehicles
		/// </summary>
		public void UpdateRacePositions()
		{
			// No point in doing anything if no vehicles have been created yet
			if(Vehicles.Count == 0)
			{
				return;
			}

			// Sort the race position list 
			Vehicles.Sort();
			AiVehicles.Sort();

			// Update all the vehicles current race positions
			for(int i = 0; i < Vehicles.Count; ++i)
			{
				// Positions are 1-based, so the first vehicle after sorting gets position 1.
				Vehicles[i].RaceController.SetRacePosition(i + 1);
			}
		}
	}
}
