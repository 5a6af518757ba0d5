/*
 * Animates the top bar's elements: initialization snaps them all to zero scale, and each show
 * scales them back up one after another.
 */
using DG.Tweening;
using Pelsara.Framework.UserInterface;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class TopBarWindow : Window, IOnWindowShow, IOnWindowInitialized
    {
        [SerializeField] private Transform[] elements;

        void IOnWindowShow.OnWindowShow()
        {
            InternalShow(animated: true);
        }

        void IOnWindowInitialized.OnWindowInitialized(Window window)
        {
            InternalHide(animated: false);
        }

        private void InternalShow(bool animated)
        {
            for (var i = 0; i < elements.Length; i++)
            {
                var element = elements[i];
                // Kills any tween still running on this element so a new show or hide does not
                // compete with an unfinished one.
                DOTween.Kill(element);
                if (animated)
                {
                    element.transform.localScale = Vector3.zero;
                    element.transform
                        .DOScale(Vector3.one, 0.5f)
                        .SetEase(Ease.OutBack)
                        .SetDelay(0.2f * i);
                }
                else
                {
                    element.transform.localScale = Vector3.one;
                }
            }
        }

        private void InternalHide(bool animated)
        {
            for (var i = 0; i < elements.Length; i++)
            {
                var element = elements[i];
                DOTween.Kill(element);

                if (animated)
                {
                    element.transform.DOScale(Vector3.zero, 0.3f)
                        .SetEase(Ease.InCirc)
                        .SetDelay(0.1f * i);
                }
                else
                {
                    element.transform.localScale = Vector3.zero;
                }
            }
        }
    }
}
