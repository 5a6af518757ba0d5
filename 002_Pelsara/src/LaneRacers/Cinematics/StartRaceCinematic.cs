/*
 * Plays a non-looping start-of-race cinematic driven by the attached Animation's default clip, and
 * the clip's length sets the cinematic's duration. Initialize must run before Play or
 * DurationInSeconds, because it caches the Animation and the clip name. Play poses frame 0, plays
 * the car start sound, and starts tyre smoke and skid marks on the player vehicle for the length
 * of the clip. Each OnUpdate then samples the clip at the timer's current time and repositions the
 * vehicle.
 */
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Time;
using Pelsara.LaneRacers.Gameplay;
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Cinematics
{
    [RequireComponent(typeof(Animation))]
    public class StartRaceCinematic : MenuCinematic
    {
        private Animation animation;
        private string animationClipName;

        [SerializeField]
        private AudioKeyReference carStartSound;

        protected override float DurationInSeconds()
        {
            return animation.clip.length;
        }

        protected override bool Loop()
        {
            return false;
        }

        public override void Initialize()
        {
            base.Initialize();

            animation = GetComponent<Animation>();
            animationClipName = animation.clip.name;
        }

        public override void Play(Action cinematicCompletCallback)
        {
            base.Play(cinematicCompletCallback);

            SampleAnimation(0);
            carStartSound.Play(this);

            TyreSmokeEffect tyreSmokeEffect = raceController.PlayerVehicle.EffectsController.GetEffect<TyreSmokeEffect>();
            tyreSmokeEffect.PlayTyreSmoke();

            SkidMarkEffect skidMarkEffect = raceController.PlayerVehicle.EffectsController.GetEffect<SkidMarkEffect>();
            skidMarkEffect.Activate(DurationInSeconds(), true);
        }

        private void SampleAnimation(float time)
        {
            // The clip state is enabled at full weight so that Sample poses the object at exactly
            // the given time; the time is set by the caller, not advanced by Animation playback.
            animation[animationClipName].time = time;
            animation[animationClipName].enabled = true;
            animation[animationClipName].weight = 1;
            animation.Sample();
        }

        protected override void OnUpdate(Timer timer)
        {
            base.OnUpdate(timer);

            SampleAnimation(timer.CurrentTime);
            PositionVehicle();
        }
    }
}
