/*
 * Plays a timed finish-line sequence by scrubbing an Animation clip by hand. Initialize caches the
 * clip name and moves the cinematic onto the current finish line. Play poses the animation at time
 * zero, aims the camera at the player's vehicle, starts the camera, switches every racer's
 * character to finish positions and plays the jingle. Each fixed tick re-aims the camera, samples
 * the clip at the routine's current time, applies the slow-motion time scale and opens the fade
 * overlay once past fadeFraction. Stop releases the camera, restores time scale and closes the
 * fade.
 */
using DG.Tweening;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Time;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Audio;
using Pelsara.LaneRacers.Blocks;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Camera;
using Pelsara.LaneRacers.Gameplay.Characters;
using UnityEngine;

namespace Pelsara.LaneRacers.Cinematics
{
    [RequireComponent(typeof(Animation))]
    public class FinishCinematic : Cinematic
    {
        [SerializeField]
        private AudioKeyReference finishJingle;

        private Animation animation;

        /// <summary>
        /// This is cached in Initialize from the component's default clip and used to look up its
        /// AnimationState, so Initialize must run before Play.
        /// </summary>
        private string animationClipName;

        [Inject]
        private RaceController raceController;

        [Inject]
        private TrackManager trackManager;

        [Inject]
        private MusicController musicController;

        [Inject]
        private IWindowService windowService;

        /// <summary>
        /// Loop returns false, so this is the length of the timed routine, and timer.CurrentTime
        /// runs over roughly this span.
        /// </summary>
        [SerializeField]
        private float duration = 0f;

        /// <summary>
        /// This makes sure the fade window opens only once per play; Stop resets it.
        /// </summary>
        private bool didOpenFadeWindow = false;

        /// <summary>
        /// The time scale is applied again on every tick rather than once, so it wins over any
        /// other change made during the cinematic until Stop resets it.
        /// </summary>
        [SerializeField]
        private float timeScale;

        /// <summary>
        /// This is a fraction of the routine's normalized time. For example, a duration of 4
        /// seconds with 0.75 opens the fade at about 3 seconds.
        /// </summary>
        [SerializeField]
        private float fadeFraction = 0.75f;

        protected override float DurationInSeconds()
        {
            return duration;
        }

        protected override bool Loop()
        {
            return false;
        }

        /// <summary>
        /// This requires trackManager.CurrentFinishLine to be set; the cinematic takes both its
        /// position and its facing from it.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            this.animation = GetComponent<Animation>();

            this.animationClipName = this.animation.clip.name;

            this.transform.position = trackManager.CurrentFinishLine.transform.position;
            this.transform.forward = trackManager.CurrentFinishLine.transform.forward;
        }

        public override void Play(System.Action cinematicCompletCallback)
        {
            base.Play(cinematicCompletCallback);

            // The animation is posed at its first frame before the camera starts, so the first
            // rendered frame already uses the animated anchors.
            this.SampleAnimation(0f);

            this.UpdateLookAtPosition();

            var cameraOperator = (CinematicCameraOperator) this.cameraController.ActivateCamera(CameraConfig.CinematicCameraConfig);
            cameraOperator.Play(cameraPosition, cameraLookAt, fieldOfView);

            // Change all of the characters to their animation.
            for (int i = 0; i < raceController.Vehicles.Count; ++i)
            {
                var character = raceController.Vehicles[i].Character;
                character.AnimationController.SetFinishPositions();
            }

            this.finishJingle.Play(this);
        }

        /// <summary>
        /// Sample evaluates the clip once at the given time without playing it, so the animation
        /// only advances through these manual calls.
        /// </summary>
        private void SampleAnimation(float time)
        {
            this.animation[this.animationClipName].time = time;
            this.animation[this.animationClipName].enabled = true;
            this.animation[this.animationClipName].weight = 1f;
            // Update the state
            this.animation.Sample();
        }

        protected override void OnUpdate(Timer timer)
        {
            base.OnUpdate(timer);

            // Update the animation time.
            this.UpdateLookAtPosition();
            // The clip time is taken straight from the routine timer, which is dereferenced
            // without a null check because this cinematic always takes the timed path.
            this.SampleAnimation(timer.CurrentTime);

            this.timeScaleController.SetTimeScale(timeScale);

            if (timer.NormalizedTime >= fadeFraction && !didOpenFadeWindow)
            {
                windowService.Open(WindowID.FadeOverlayWindow);
                didOpenFadeWindow = true;
            }
        }

        /// <summary>
        /// The routine runs on fixed updates instead of the base class's end-of-frame updates.
        /// </summary>
        protected override Framework.Routines.UpdateType GetUpdateType()
        {
            return Framework.Routines.UpdateType.Fixed;
        }

        private void UpdateLookAtPosition()
        {
            var playerVehicle = raceController.PlayerVehicle;
            cameraLookAt.transform.position = playerVehicle.transform.position;
        }

        /// <summary>
        /// The completion callback inside base.Stop runs before the camera is deactivated, the time
        /// scale is reset and the fade window is closed.
        /// </summary>
        public override void Stop()
        {
            base.Stop();

            this.cameraController.DeactivateCamera(CameraConfig.CinematicCameraConfig);

            this.timeScaleController.ResetTimeScale();

            windowService.Close(WindowID.FadeOverlayWindow);
            didOpenFadeWindow = false;
        }
    }
}
