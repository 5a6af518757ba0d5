/*
 * Builds race vehicles by instantiating one base vehicle prefab and layering config-driven
 * visuals, stats, abilities, skin and trail onto it. The player path reads the selected vehicle
 * and its upgrade level from save data, or uses the tutorial vehicle until the onboarding races
 * are done. The AI path takes stats from an AI definition scaled to the player's level, and adds
 * rubber banding, culling, a random trail and a character. Both paths use services that are
 * injected in Awake.
 */
namespace Pelsara.LaneRacers.Gameplay
{
	using Audio;
	using Framework.Core.ServiceLocator;
	using Gameplay.AI;
	using Gameplay.Characters;
	using Gameplay.Trail;
	using Metagame;
	using PlayerSaveData;
	using Sheets;
	using StateMachine.Game;
	using Tutorials;
	using UnityEngine;

	/// <summary>
	/// Create player and AI vehicles
	/// </summary>
	public class VehicleFactory : MonoBehaviour
	{
		[SerializeField]
		private Vehicle baseVehicle;

		[SerializeField]
		private VehicleConfigs configLibrary;

		[Inject]
		private BasePlayerDataService playerDataService;

		[Inject]
		private CharacterFactory characterFactory;

		[Inject]
		private AbilityFactoryService abilityFactoryService;

		[Inject]
		private TutorialService tutorialService;

		public VehicleConfigs ConfigLibrary
		{
			get { return configLibrary; }
		}

		private void Awake()
		{
			ServiceInjector.InjectInto(this);
		}

		/// <summary>
		/// Generate the player's vehicle from the player save data
		/// </summary>
		/// <param name="playerCompetitor"></param>
		/// <returns></returns>
		public Vehicle GetPlayerVehicle(PlayerCompetitor playerCompetitor)
		{
			Vehicle outputVehicle = Instantiate(baseVehicle);
			outputVehicle.tag = "Player";

            // Until the onboarding races are complete, the tutorial vehicle config replaces the
            // player's selection.
            VehicleConfig config = tutorialService.DidCompleteOnboardingRaces() ? playerDataService.PlayerData.CurrentSelectedVehicle : tutorialService.TutorialPlayerVehicleConfig;

            VehicleData vehicleData = playerDataService.PlayerData.VehicleCollection.Get(config);
            AddVisuals(outputVehicle, config);
			AddAudio(outputVehicle, config);

			int level = playerDataService.PlayerData.VehicleCollection.Get(config).VehicleLevel;

			// A negative level is logged and clamped to 0 before it is applied.
			if (level < 0)
			{
				Debug.LogWarning("GetPlayerVehicle() - UpgradeStep discovered less than 0");
				level = 0;
			}

			config.ApplyConfiguration(outputVehicle, level, true);

			outputVehicle.Setup();

			outputVehicle.RaceController.Competitor = playerCompetitor;

			abilityFactoryService.CreateDefaultAbilities(outputVehicle);

			vehicleData.SelectedSkin.Apply(outputVehicle, config);

			// An unset trail falls back to the default, and that fallback is written into the
			// vehicle data itself.
			if (vehicleData.SelectedTrail == default(TrailConfig))
			{
				vehicleData.SelectedTrail = TrailConfig.Default;
			}

			outputVehicle.EffectsController.AddTrailEffects(vehicleData.SelectedTrail);

			return outputVehicle;
		}

		/// <summary>
		/// Generate an AI vehicle
		/// </summary>
		/// <param name="playerVehicleLevel">Use for stat scaling</param>
		/// <param name="definition">AI definition</param>
		/// <param name="difficulty">Difficulty definition</param>
		/// <param name="comptitor">For saving result</param>
		/// <returns></returns>
		public Vehicle GetAiVehicle(int playerVehicleLevel, AIDefinition definition, DifficultyRecord difficulty, AICompetitor comptitor)
		{
			Vehicle outputVehicle = Instantiate(baseVehicle);
			outputVehicle.tag = "Untagged";

			RubberBandingController banding = outputVehicle.gameObject.AddComponent<RubberBandingController>();
			banding.Config = definition.BandingConfig;

            // The opponent data drives the visuals, skin and character, while the stats below come
            // from definition.VehicleConfig at the player's vehicle level.
            OpponentData data = tutorialService.DidCompleteOnboardingRaces() ? comptitor.OpponentData : tutorialService.TutorialOpponentData;
            outputVehicle.RaceController.Competitor = comptitor;
			AddVisuals(outputVehicle, data.VehicleConfig);

			// Apply Config
			definition.VehicleConfig.ApplyConfiguration(outputVehicle, playerVehicleLevel, false);

			// Apply Speed
			Stats.BaseStat speedStats = outputVehicle.StatsContainer[Stats.StatsType.MovementSpeed];
			// Difficulty shifts the base speed: a base of 20 with a SpeedModifier of 2 gives 22.
			speedStats.SetBaseValue(speedStats.BaseValue + difficulty.SpeedModifier, true);

			// The cull controller is added before Setup, so it is already on the object when Setup
			// is called.
			outputVehicle.gameObject.AddComponent<VehicleCullController>();

			outputVehicle.Setup();

			abilityFactoryService.CreateDefaultAbilities(outputVehicle);

			VehicleSkin vehicleSkin = data.VehicleSkin;
			if (vehicleSkin != null)
			{
				vehicleSkin.Apply(outputVehicle, data.VehicleConfig);
			}

			// Random.Range with ints excludes the upper bound, so the index runs from 0 to Count
			// minus 1.
			int random = Random.Range(0, TrailConfig.Values.Count);
			TrailConfig trail = TrailConfig.Values[random];

			outputVehicle.EffectsController.AddTrailEffects(trail);

			outputVehicle.AddCharacter(characterFactory.CreateCharacter(data.CharacterData));

			return outputVehicle;
		}

		private void AddVisuals(Vehicle vehicle, VehicleConfig config)
		{
			Transform parent = vehicle.GetVisualsParent();
			GameObject visuals = config.InstantiateVisuals(parent);
			// The suffix marks the instantiated object as the vehicle visual.
			visuals.name = visuals.name + "_VehicleVisual";
		}

		private void AddAudio(Vehicle vehicle, VehicleConfig config)
		{
			EngineSoundController engineSoundController = vehicle.GetComponentInChildren<EngineSoundController>();
			// The engine sounds come from the vehicle's category, not from the specific config.
			engineSoundController.SetEngineSounds(config.Category.LowRpmAudioContext, config.Category.HighRpmAudioContext);
		}
	}
}
