/*
 * Makes a transform pulse its scale on a sine wave around the scale it had at Awake. Each instance
 * gets a random speed and phase, so many copies do not pulse in step.
 */
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class PulseSizeTransform : MonoBehaviour
    {
        private Vector3 startingScale;

        private float timeOffset;
        private float timeMultiplierBase = 4f;
        private float pulseSizePercent = .2f;

        private void Awake()
        {
            this.startingScale = transform.localScale;

            // Random.value lies between 0 and 1, so the speed ends up between 3.75 and 4.25.
            this.timeMultiplierBase += (UnityEngine.Random.value - .5f) / 2f;
            this.timeOffset = 1000f * UnityEngine.Random.value;
        }

        private void Update()
        {
            // With pulseSizePercent 0.2, the scale swings between 0.8 and 1.2 times the starting
            // scale.
            transform.localScale = startingScale + (startingScale * pulseSizePercent * (float)Math.Sin((Time.time + timeOffset) * timeMultiplierBase));
        }
    }
}
