/*
 * Drives a vehicle's engine audio from its movement speed. Setup injects services, caches the
 * speed stat and subscribes to lane-swipe and finished-race transitions, which OnDestroy removes.
 * Each OnUpdate, for the player vehicle while playing, crossfades the idle and high players by the
 * current-to-max speed ratio. A lane switch briefly bends the high pitch, and race end or reset
 * stops both players.
 */
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Utilities;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.StateMachine.Vehicle;
using DG.Tweening;
using UnityEngine;

namespace Pelsara.LaneRacers.Audio
{
	public class EngineSoundController : BaseVehicleController
	{
		[SerializeField] public AudioContext idleSound;

		[SerializeField] private AudioContext highSound;

		[SerializeField] private float lanePitchOffset = 0.3f;
		[SerializeField] private float lanePitchDuration = 0.3f;

		private float randomPlayOffset = 1;

		[Inject] private IAudioService audioService;
		[Inject] private GameStateMachine gameStateMachine;

		private BaseStat movementSpeedStat;

		private float originalMaxSpeed;

		public void SetEngineSounds(AudioContext idleSound, AudioContext highSound)
		{
			this.idleSound = idleSound;
			this.highSound = highSound;
		}

		public override void Setup(Vehicle vehicle)
		{
			base.Setup( vehicle );

			// Must run before gameStateMachine is used below, since that field is filled by
			// injection.
			ServiceInjector.InjectInto( this );

			movementSpeedStat = vehicle.StatsContainer.GetStats(StatsType.MovementSpeed);
			originalMaxSpeed = movementSpeedStat.GetMaxValue();

			vehicle.StateMachine.GetTransition<SwipeLeftTransition>().OnStartTransitionEvent += OnLaneSwitchEvent;
			vehicle.StateMachine.GetTransition<SwipeRightTransition>().OnStartTransitionEvent += OnLaneSwitchEvent;

			gameStateMachine.GetTransition<FinishedRaceTransition>().OnStartTransitionEvent += OnFinishedRaceStateStart;

			this.vehicle = vehicle;
		}

		private void OnFinishedRaceStateStart()
		{
			StopSound();
		}

		private void OnLaneSwitchEvent()
		{
			// Killing the running tween first keeps two tweens from writing
			// currentLanePitchOffset; the new one starts again from zero.
			if( lanePitchTween != null)
			{
				lanePitchTween.Kill();
			}

			// lerp goes from 0 to 1 over lanePitchDuration; the offset rises linearly to
			// lanePitchOffset at 0.5 and falls back to 0, e.g. with 0.3 it is 0.15 at 0.25, 0.3 at
			// 0.5 and 0.15 at 0.75.
			lanePitchTween = DOTween.To( ( lerp ) => {

				if( lerp < 0.5f )
				{
					currentLanePitchOffset = (lerp / 0.5f) * lanePitchOffset;
				}
				else
				{
					currentLanePitchOffset = lanePitchOffset - ((lerp - 0.5f) / 0.5f) * lanePitchOffset;
				}
			}, 0, 1, lanePitchDuration );
		}

		private Tween lanePitchTween;
		private float currentLanePitchOffset;

		public override void OnRaceStart()
		{
			base.OnRaceStart();

			originalMaxSpeed = movementSpeedStat.GetMaxValue();

			StartEngineSounds();
		}

		private AudioPlayer idlePlayer;
		private AudioPlayer highPlayer;

		private float idleBasePitch;
		private float highBasePitch;

		private bool isPlaying = false;
		private Vehicle vehicle;

		public override void OnUpdate()
		{
			base.OnUpdate();

			if( !isPlaying || !vehicle.IsPlayer() )
				return;

			// Ratio of current speed to the baseline max, e.g. 15 / 20 = 0.75; the clamped copy
			// feeds the crossfade and the idle pitch.
			float speedDelta = movementSpeedStat.CurrentValue / originalMaxSpeed;
			float actualSpeedDelta = Mathf.Clamp01( speedDelta );

			// The two volumes always sum to 1, so idle fades out as high fades in along the InSine
			// curve.
			idlePlayer.Volume = 1f - EaseUtil.InSine( actualSpeedDelta );
			idlePlayer.Pitch = idleBasePitch + 0.5f * actualSpeedDelta;

			highPlayer.Volume = EaseUtil.InSine( actualSpeedDelta );
			// Uses the unclamped ratio, so speed above max raises pitch: ratio 1.4 gives +0.2,
			// ratio 0 gives -0.5, and the clamp stops any change beyond ratio 2.
			float pitchMalus = ( speedDelta - 1f ) * 0.5f;
			pitchMalus = Mathf.Clamp( pitchMalus, -0.5f, 0.5f );
			highPlayer.Pitch = highBasePitch + pitchMalus + currentLanePitchOffset;
		}

		public override void OnReset()
		{
			base.OnReset();

			StopSound();
		}

		public void StopSound()
		{
			if( idlePlayer != null )
			{
				idlePlayer.Stop();
			}

			if( highPlayer != null )
			{
				highPlayer.Stop();
			}

			isPlaying = false;
		}

		public void StartEngineSounds()
		{
		}

		protected override void OnDestroy()
		{
		    base.OnDestroy();

			Vehicle.StateMachine.GetTransition<SwipeLeftTransition>().OnStartTransitionEvent -= OnLaneSwitchEvent;
			Vehicle.StateMachine.GetTransition<SwipeRightTransition>().OnStartTransitionEvent -= OnLaneSwitchEvent;
		
			gameStateMachine.GetTransition<FinishedRaceTransition>().OnStartTransitionEvent -= OnFinishedRaceStateStart;
		}
	}
}
