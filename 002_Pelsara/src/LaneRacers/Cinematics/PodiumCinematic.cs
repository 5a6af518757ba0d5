/*
 * Stages the end-of-race podium as a looping cinematic. Awake subscribes to the reset transition,
 * which is why it injects services itself instead of waiting for Initialize. Initialize caches the
 * clip name and overrides the scene light direction. Play detaches characters from vehicles, in
 * Vehicles order, and places them and the vehicles on podium spots. It then labels the billboards,
 * poses the animation, starts the camera and starts the podium music and victory ambience. When
 * the reset transition begins, the cinematic stops itself through the controller, gives each
 * character back to the vehicle at the same index and restores the light. The characters list
 * connects Play to that reset.
 */
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Time;
using Pelsara.LaneRacers.Ambience;
using Pelsara.LaneRacers.Audio;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Camera;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.StateMachine.Game;
using Pelsara.LaneRacers.UI.PlayerLabels;
using Pelsara.Pooling;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.Cinematics
{
    public class PodiumCinematic : Cinematic
    {
        [Inject]
        private RaceController raceController;

        [Inject]
        private TrackManager trackManager;

        [Inject]
        private AmbienceService ambienceService;

        [Inject]
        private GameStateMachine gameStateMachine;

        [Inject]
        private CinematicController cinematicController;

        [Inject]
        private MusicController musicController;

        [SerializeField]
        private GameObject[] characterPositions;

        [SerializeField]
        private GameObject[] vehiclePositions;

        [SerializeField]
        private Animation animation;

        [SerializeField]
        private AudioKeyReference podiumMusic;

        [SerializeField]
        private AudioKeyReference victoryAmbient;

        [SerializeField]
        private Transform sunDirection;

        private string animationClipName;

        /// <summary>
        /// This holds characters taken from vehicles, in Vehicles index order, from PlaceCharacters
        /// until the reset transition hands them back.
        /// </summary>
        private List<Character> characters = new List<Character>();

        /// <summary>
        /// Entries are paired by index with characters, so billboard i labels character i.
        /// </summary>
        private List<LabelBillboard> billboards = new List<LabelBillboard>();

        protected override void Awake()
        {
            base.Awake();
            // The base class injects only in Initialize, but gameStateMachine is needed here
            // already to subscribe to the reset transition.
            ServiceInjector.InjectInto(this);
            gameStateMachine.GetTransition<ResetTransition>().OnStartTransitionEvent += OnResetTransition;
        }

        private void OnDestroy()
        {
            gameStateMachine.GetTransition<ResetTransition>().OnStartTransitionEvent -= OnResetTransition;
        }

        /// <summary>
        /// StopCinematic deactivates this object, because disableOnStop defaults to true. Character
        /// i goes back to Vehicles[i], which relies on the vehicle order being the same as when
        /// PlaceCharacters removed them.
        /// </summary>
        private void OnResetTransition()
        {
            this.cinematicController.StopCinematic(CinematicType.PodiumCinematic);

            for (int i = 0; i < this.characters.Count; ++i)
            {
                raceController.Vehicles[i].AddCharacter(this.characters[i]);
            }

            this.characters.Clear();

            ambienceService.ResetLightDirection();
        }

        protected override float DurationInSeconds()
        {
            return 0f;
        }

        protected override bool Loop()
        {
            return true;
        }

        public override void Initialize()
        {
            base.Initialize();

            // This falls back to the Animation on this GameObject when none is assigned in the
            // inspector.
            if (this.animation == null)
            {
                this.animation = GetComponent<Animation>();
            }

            this.animationClipName = this.animation.clip.name;

            // The light override lasts until the reset transition calls ResetLightDirection; Stop
            // does not undo it.
            this.ambienceService.OverrideLightDirection(this.sunDirection.localEulerAngles);
        }

        /// <summary>
        /// Only as many labels as there are both characters and billboards are set. For example,
        /// with three characters and two billboards, "Label0" and "Label1" are filled.
        /// </summary>
        private void UpdateBillboardData()
        {
            for (int i = 0; i < Mathf.Min(this.characters.Count, billboards.Count); ++i)
            {
                billboards[i].Set("Label" + i,
                    null,
                    this.characters[i].Name,
                    this.characters[i].Locale.RaceFlagTexture
                    );
            }
        }

        /// <summary>
        /// Each loop is capped by its own count of positions. For example, with six vehicles and
        /// three character positions, only the first three characters leave their vehicles; the
        /// other three stay attached and are not returned on reset, because they never entered the
        /// list.
        /// </summary>
        private void PlaceCharacters()
        {
            this.characters.Clear();
            for (int i = 0; i < Mathf.Min(this.raceController.Vehicles.Count, this.characterPositions.Length); ++i)
            {
                // Get all Characters in order of place and assign them to the appropriate position.
                var vehicle = this.raceController.Vehicles[i];
                // Renderers are turned back on before the character is taken off its vehicle.
                vehicle.VisualsController.SetRenderersVisible(true);
                // The character is detached here and reattached only in OnResetTransition.
                var character = vehicle.RemoveCharacter();
                this.characters.Add(character);
                character.AnimationController.PlayPodiumAnimation();
                character.transform.position = this.characterPositions[i].transform.position;
                character.transform.forward = this.characterPositions[i].transform.forward;

                Debug.Log("Character " + character.Name + " from country " + character.Locale.CountryCode + " finished");
            }

            for (int i = 0; i < Mathf.Min(this.raceController.Vehicles.Count, this.vehiclePositions.Length); ++i)
            {
                var vehicle = this.raceController.Vehicles[i];
                // Vehicle animation is reset before the vehicle is moved onto its podium spot.
                vehicle.AnimationController.PlayReset();

                vehicle.transform.position = this.vehiclePositions[i].transform.position;
                vehicle.transform.forward = this.vehiclePositions[i].transform.forward;
            }
        }

        public override void Play(System.Action cinematicCompletCallback)
        {
            base.Play(cinematicCompletCallback);

            this.PlaceCharacters();
            this.UpdateBillboardData();

            this.SampleAnimation(0f);

            var cameraOperator = (CinematicCameraOperator) this.cameraController.ActivateCamera(CameraConfig.CinematicCameraConfig);
            cameraOperator.Play(cameraPosition, cameraLookAt, fieldOfView);

            this.musicController.PlayMusic(this.podiumMusic, false);

            this.musicController.PlayAmbientTrack(this.victoryAmbient);
        }

        private void SampleAnimation(float time)
        {
            this.animation[this.animationClipName].time = time;
            this.animation[this.animationClipName].enabled = true;
            this.animation[this.animationClipName].weight = 1f;
            // Update the state
            this.animation.Sample();
        }

        /// <summary>
        /// When the timer is null the clip is not sampled, so the pose stays at the last sampled
        /// time.
        /// </summary>
        protected override void OnUpdate(Timer timer)
        {
            base.OnUpdate(timer);

            // Update the animation time.
            if (timer != null)
            {
                this.SampleAnimation(timer.CurrentTime);
            }
        }

        /// <summary>
        /// Only the ambient track and the camera are released here; the podium music, light
        /// override and character placement are left for the reset transition.
        /// </summary>
        public override void Stop()
        {
            base.Stop();

            this.musicController.StopAmbient();
            this.cameraController.DeactivateCamera(CameraConfig.CinematicCameraConfig);
        }
    }
}
