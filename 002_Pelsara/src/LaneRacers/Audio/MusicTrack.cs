/*
 * Wraps an AudioPlayer with a weight that drives its volume. Each Update moves the weight by
 * WeightModifier per second and clamps it to 0–1. Mute saves the weight and modifier and zeroes
 * both, and UnMute restores them.
 */
using Pelsara.Framework.Audio;
using UnityEngine;

namespace Pelsara.LaneRacers.Audio
{
    public class MusicTrack
    {
        private float previousWeight = 1f;
        private float previousWeightModifier = 1f;

        public MusicTrack(AudioPlayer player)
        {
            Player = player;
            // Weight is still at its default of 0 here, so the player starts silent until a weight
            // is set and Update runs.
            Player.Volume = Weight;
        }

        public AudioPlayer Player { get; private set; }
        public float Weight { get; set; }
        public float WeightModifier { get; set; }

        public void Update(float deltaTime)
        {
            // Example: weight 0.5 with modifier -2 and deltaTime 0.1 gives 0.3.
            Weight += WeightModifier * deltaTime;
            Weight = Mathf.Clamp01(Weight);
            Player.Volume = Weight;
        }

        public void MatchPlayTime(MusicTrack source)
        {
            Player.Time = source.Player.Time;
        }

        public void Mute()
        {
            previousWeight = Weight;
            previousWeightModifier = WeightModifier;
            Weight = 0;
            WeightModifier = 0;
        }

        public void UnMute()
        {
            // Without an earlier Mute this restores the initial 1 and 1.
            Weight = previousWeight;
            WeightModifier = previousWeightModifier;
        }
    }
}
