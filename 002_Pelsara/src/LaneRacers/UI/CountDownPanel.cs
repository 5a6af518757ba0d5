/*
 * Plays the configured audio each time the countdown window is shown.
 */
using DG.Tweening;
using Pelsara.Framework.UserInterface;
using Pelsara.Framework.Audio.Library;
using TMPro;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class CountDownPanel : MonoBehaviour, IOnWindowShow
    {
        [SerializeField]
        private AudioKeyReference audio;

        public void OnWindowShow()
        {
            this.audio.Play(this);
        }
    }
}
