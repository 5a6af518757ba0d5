/*
 * Adjusts an AI vehicle's movement speed every update so it tracks a moving target near the
 * player. An estimate of the player's position is advanced first. GetTargetDistance then adds an
 * offset that moves from TargetDistanceStart to TargetDistanceEnd as the AI progresses along the
 * track. Finally, the AI's distance from that target sets the percentage of one reused speed
 * modifier. Setup must run before OnUpdate, because it injects the services and creates the
 * modifier.
 */
using Facebook.Unity;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.Abilities;
using Pelsara.LaneRacers.Gameplay.Camera;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.LaneRacers.InputSystem;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.Tutorials;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.Gameplay.AI
{
	public class RubberBandingController : BaseVehicleController
	{
		[Inject] RaceController raceController;
		[Inject] TrackManager trackManager;
		[Inject] GameStateMachine gameStateMachine;
		[Inject] TouchService touchService;
		[Inject] BasePlayerDataService playerDataService;
		[Inject] TutorialService tutorialService;

		public BandingConfiguration Config { get; set; }
		public float CorrectedRacePosition { get; private set; }

		StatModifierPercentage rubberBandModifier;

		public override void Setup(Vehicle vehicle)
		{
			base.Setup(vehicle);
			ServiceInjector.InjectInto(this);
			rubberBandModifier = new StatModifierPercentage(0);
		}

		public override void OnRaceFinished()
		{
			base.OnRaceFinished();
			// Drops every listener this controller registered on either vehicle's dispatcher.
			raceController.PlayerVehicle.Dispatcher.ReleaseAll(this);
			Vehicle.Dispatcher.ReleaseAll(this);
		}

		public override void OnUpdate()
		{
			UpdatePlayerRubberBand();
		}

		void UpdatePlayerRubberBand()
		{
			UpdateCorrectedRacePosition();

			float targetDistance = GetTargetDistance();
			float currentRaceDistance = Vehicle.PositionController.RaceDistance;
			if(currentRaceDistance > trackManager.TrackLength)
			{
				BaseStat baseStat = Vehicle.StatsContainer[StatsType.MovementSpeed];
				baseStat.RemoveModifier(rubberBandModifier);
			}

			float difference = currentRaceDistance - targetDistance;
			// Negative means the AI is behind its target and gets a positive percentage scaled
			// over MinBandRange; otherwise it gets a negative one scaled over MaxBandRange.
			if(difference < 0)
			{
				UpdateBandingStrength(difference, Config.MinBandRange, Config.MinBandValue);
			}
			else
			{
				UpdateBandingStrength(difference, Config.MaxBandRange, Config.MaxBandValue);
			}
		}

		void UpdateBandingStrength(float difference, float range, float maxStrength)
		{
			// With the defaults, a difference of -10 over a range of -20 gives strength 0.5 and a
			// percentage of 0.165; beyond 20 units either way the clamp caps it at 0.33 or -0.33.
			float strength = Mathf.Clamp01(difference / range);
			float targetValue = maxStrength * strength;

			// Identical values return early; otherwise the modifier is removed before its
			// percentage changes and is then re-added, so the stat never holds two copies.
			if(rubberBandModifier.Percentage == targetValue)
			{
				return;
			}

			BaseStat baseStat = Vehicle.StatsContainer[StatsType.MovementSpeed];
			baseStat.RemoveModifier(rubberBandModifier);
			rubberBandModifier.Percentage = targetValue;
			baseStat.AddModifier(rubberBandModifier);
		}

		void UpdateCorrectedRacePosition()
		{
			if (gameStateMachine.CurrentState is PlayState)
			{
				var moveSpeed = raceController.PlayerVehicle.StatsContainer[StatsType.MovementSpeed].BaseValue;
				// The player's base speed is scaled by 1.5 once the touch service reports more
				// than 10 seconds without a swipe.
				if (touchService.NoSwipeInputDuration > 10.0f)
				{
					moveSpeed *= 1.5f;
				}
				CorrectedRacePosition += moveSpeed * Time.deltaTime;
			}
			float playerActualRaceDistance = raceController.PlayerVehicle.PositionController.RaceDistance;
			if(ShouldIgnoreCorrectedRacePosition())
			{
				// During tutorial-difficulty races the estimate is pinned to 90% of the player's
				// real distance, e.g. 200 gives 180.
				CorrectedRacePosition = playerActualRaceDistance * 0.9f;
				return;
			}
			// Otherwise the estimate only moves up and never stays below the player's real
			// distance.
			if ( playerActualRaceDistance > CorrectedRacePosition)
			{
				CorrectedRacePosition = playerActualRaceDistance;
			}
		}

		public float GetTargetDistance()
		{
			// Mathf.Lerp clamps progress to 0..1. With the defaults, halfway gives 45 and 90%
			// gives 1, which the check below raises to 5, so the offset never falls strictly
			// between -5 and 5.
			float targetOffset = Mathf.Lerp(Config.TargetDistanceStart, Config.TargetDistanceEnd, GetRaceProgress());
			if(targetOffset < 0.0f && targetOffset > -5.0f)
			{
				targetOffset = -5.0f;
			}
			if(targetOffset >= 0.0f && targetOffset < 5.0f)
				targetOffset = 5.0f;
			
			return targetOffset +CorrectedRacePosition;
		}

		float GetRaceProgress()
		{
			return Vehicle.PositionController.RaceDistance / trackManager.TrackLength;
		}

		bool ShouldIgnoreCorrectedRacePosition()
		{
			if(!tutorialService.DidCompleteOnboardingRaces())
			{
				return false;
			}
			return playerDataService.PlayerData.CompletedRaces < raceController.RacesWithTutorialDifficulty;
		}

	}
}
