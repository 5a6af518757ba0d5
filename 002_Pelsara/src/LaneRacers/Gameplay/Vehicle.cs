/*
 * Central racing vehicle component that builds and holds its controllers, a per-vehicle event
 * dispatcher and a state machine driven from the track-following base. Initialize adds the stats,
 * animation, ability, race, boost and bump components. Setup then connects the stats to the
 * dispatcher and hands the vehicle to every IVehicleBehaviour in its children, so Setup must
 * follow Initialize. Race callbacks and the Update and FixedUpdate loops are forwarded to the
 * state machine alongside the base behaviour. The class also orders vehicles by race distance and
 * plays its impact, ramp and coin sounds through serialized audio players.
 */
using System;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Audio;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay.AI;
using Pelsara.LaneRacers.Gameplay.Camera;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.Gameplay.Stats;
using Pelsara.LaneRacers.StateMachine.Vehicle;
using Pelsara.LaneRacers.Tutorials;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay
{
    [RequireComponent(typeof(Rigidbody))]
    public class Vehicle : TrackFollowController, IComparable
    {
        public VehicleStateMachine StateMachine { get; private set; }
        
        public VehicleVisualsController VisualsController { get; private set; }

        public VehicleAnimationController AnimationController { get; private set; }

        public VehicleAbilityController AbilityController { get;  private set; }

        public VehicleRaceController RaceController { get;  private set; }

        public VehicleBoostController VehicleBoostController { get;  private set; }

        public VehicleEffectsController EffectsController { get; private set; }

        public EngineSoundController EngineSoundController { get; private set; }
        
        public StatsContainer StatsContainer { get; private set; }
         
        [Inject] private TutorialService tutorialService;
        
        [Inject] private IEventTracker globalDispatcher;
        /// <summary>
        /// A separate dispatcher instance for each vehicle, injected with the "new" key; the
        /// un-keyed globalDispatcher is used here only for the disposal event.
        /// </summary>
        [Inject("new")] private IEventTracker dispatcher;
        public IEventTracker Dispatcher => dispatcher;
        
        public float LastPickupTime { get; set; }

        #region Components

        public Rigidbody Rigidbody { get; private set; }
        
        public Collider Collider { get; private set; }

        public Character Character { get; private set; }
        #endregion
        
        [SerializeField] private AudioKeyReference rampAudio;
        [SerializeField] private AudioKeyReference impactAudio;
        [SerializeField] private AudioKeyReference softImpactAudio;
        [SerializeField] private AudioKeyReference coinPickupAudio;

        [SerializeField] private AudioPlayer mainAudioPlayer;
        public AudioPlayer MainAudioPlayer => mainAudioPlayer;
        [SerializeField] private AudioPlayer abilityAudioPlayer;
        public AudioPlayer AbilityAudioPlayer => abilityAudioPlayer;
        [SerializeField] private AudioPlayer nitroAudioPlayer;
        public AudioPlayer NitroAudioPlayer => nitroAudioPlayer;
        
        [SerializeField] private AudioPlayer[] coinAudioPlayers;

        /// <summary>
        /// Rotating index into coinAudioPlayers, advanced before each coin sound plays.
        /// </summary>
        private int currentCoinAudioPlayer = 0;
        
        public bool AiAutoLaneChangeDisabled = false;

        protected override void Initialize()
        {
            base.Initialize();
            
            StateMachine = new VehicleStateMachine(this);
            
            StatsContainer = gameObject.AddComponent<VehicleStatsContainer>();
            AnimationController = gameObject.AddComponent<VehicleAnimationController>();
            AbilityController = gameObject.AddComponent<VehicleAbilityController>();
            RaceController = gameObject.AddComponent<VehicleRaceController>();
            VehicleBoostController = gameObject.AddComponent<VehicleBoostController>();
            gameObject.AddComponent<VehicleBumpController>();
            // These two are fetched rather than added, so they must already be on the vehicle's
            // GameObject or the properties stay null.
            EffectsController = gameObject.GetComponent<VehicleEffectsController>();
            EngineSoundController = gameObject.GetComponent<EngineSoundController>();

            Rigidbody = GetComponent<Rigidbody>();
            // Takes the first collider found on this object or its children.
            Collider = GetComponentInChildren<Collider>();
        }

        public void Setup()
        {
            StatsContainer.Dispatcher = dispatcher;
            VisualsController = gameObject.GetComponentInChildren<VehicleVisualsController>();
            if (VisualsController == null)
            {
                Debug.LogError("Vehicle Visuals did not contain the Visuals Controller!!!");
            }

            // Includes controllers added in Initialize, such as VehicleAbilityController, which
            // implements IVehicleBehaviour through BaseVehicleController.
            var behaviours = GetComponentsInChildren<IVehicleBehaviour>();
            foreach (var behaviour in behaviours)
            {
                behaviour.Setup(this);
            }
        }

        public void AddCharacter(Character character)
        {
            Character = character;
            Character.AddToVehicle(this);
            VisualsController.Refresh();
        }

        public Character RemoveCharacter()
        {
            // Returns the detached character, or null when none was attached; the visuals are
            // refreshed either way.
            Character character = null;
            if (Character != null)
            {
                character = Character;
                Character.RemoveFromVehicle();
                Character = null;
            }
            VisualsController.Refresh();

            return character;
        }
            
        public void DispatchCameraOperatorAddToStackEvent(CameraConfig cameraConfig)
        {
            dispatcher.Dispatch(this, new CameraOperatorAddToStackEvent(cameraConfig));
        }
        
        public void DispatchCameraOperatorRemoveFromStackEvent(CameraConfig cameraConfig)
        {
            dispatcher.Dispatch(this, new CameraOperatorRemoveFromStackEvent(cameraConfig));
        }

        public bool IsPlayer()
        {
            return transform.CompareTag("Player");
        }

        protected override void OnCountdownStart()
        {
            base.OnCountdownStart();
            
            // Nitro starts empty during onboarding races and at half its maximum afterwards, for
            // example 50 for a maximum of 100.
            var nitroCharge = StatsContainer[StatsType.NitroBoostCharge];
            var nitroChargePercentage = 0f;
            if (tutorialService.DidCompleteOnboardingRaces())
            {
                nitroChargePercentage = nitroCharge.GetMaxValue() * 0.5f;
            }
            nitroCharge.SetCurrentValue(nitroChargePercentage);
            
            // AI vehicles start their state machine, and base.OnRaceStart, when the countdown
            // begins; the player waits for OnRaceStart, which does nothing for AI vehicles.
            if (!IsPlayer())
            {
                StartRaceStateMachine();
            }
        }

        protected override void OnRaceStart()
        {
            if (IsPlayer())
            {
                StartRaceStateMachine();
            }
        }

        private void StartRaceStateMachine()
        {
            // The base race start runs here rather than in OnRaceStart, so it fires once per
            // vehicle at the moment its state machine starts.
            base.OnRaceStart();

            StateMachine.OnRaceStart();
        }
        
        protected override void OnRaceFinished()
        {
            StateMachine.OnRaceFinished();
            
            base.OnRaceFinished();
        }

        protected override void OnReset()
        {
            StateMachine.OnReset();
            
            base.OnReset();
        }

        protected override void Update()
        {
            StateMachine.OnUpdate();
            
            base.Update();
            
            // Dispatched every frame on this vehicle's own dispatcher, after the state machine and
            // base update have run.
            dispatcher.Dispatch(this, new CameraUpdateEvent());
        }

        protected override void FixedUpdate()
        {
            StateMachine.OnFixedUpdate();

            base.FixedUpdate();
        }

        public int CompareTo(object obj)
        {
            // Sorts vehicles by descending race distance: if this vehicle has 150 and the other
            // has 100, it returns -1 and this one comes first. A null argument, or one Unity
            // treats as destroyed, compares as equal; a non-Vehicle argument throws
            // InvalidCastException.
            var vehicle = (Vehicle) obj;
            if (vehicle == null) return 0;
            
            var other = vehicle.PositionController;
            var self = PositionController;

            if (other.RaceDistance > self.RaceDistance) return 1;
            if (other.RaceDistance < self.RaceDistance) return -1;
            return 0;
        }
        
        public void PlayCoinPickupAudio()
        {
            // Incrementing before indexing means that, with three players, coin sounds go to
            // players 1, 2, 0, 1 and so on.
            currentCoinAudioPlayer++;
            coinPickupAudio.Play(coinAudioPlayers[currentCoinAudioPlayer % coinAudioPlayers.Length], this);
        }

        public void PlayRampAudio()
        {
            rampAudio.Play(mainAudioPlayer, this);
        }

        public void PlayImpactAudio()
        {
            impactAudio.Play(mainAudioPlayer, this);
        }

        public void PlaySoftImpactAudio()
        {
            softImpactAudio.Play(mainAudioPlayer, this);
        }
        
        protected override void OnDestroy()
        {
            // Announces the disposal globally before releasing this vehicle's own dispatcher
            // entries.
            base.OnDestroy();
            
            globalDispatcher.Dispatch(this, new VehicleDisposedEvent(this));
            dispatcher.ReleaseAll(this);
        }
    }
}
