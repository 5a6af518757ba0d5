/*
 * An overlay window that plays one sliding banner. On show, it starts a routine that fades the
 * background to half opacity, shows the sliding text widget with the configured localization key
 * and colour, and waits frame by frame until the widget reports it is done. It then fades the
 * background out and closes itself. The background starts fully transparent from initialization,
 * so the first fade begins at zero.
 */
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.UI.Widgets;
using Pelsara.Localizations;
using Pelsara.Framework.Core.ServiceLocator;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

namespace Pelsara.LaneRacers.UI.Windows.PodiumSequence
{
    public class SlidingTextWindow : Window, IOnWindowShow, IOnWindowInitialized
    {
        [SerializeField] private Image backgroundImage = null;
        [SerializeField] private SlidingTextWidgetSubPrefab slidingTextWidgetSubPrefab = null;
        [SerializeField] private string localizationKey = null;
        [SerializeField] private Color color = default(Color);

        public void OnWindowInitialized(Window window)
        {
            backgroundImage.SetAlpha(0);
        }

        public void OnWindowShow()
        {
            Framework.Routines.Routine.Start(AnimationEnumerator());
        }

        private IEnumerator AnimationEnumerator()
        {
            backgroundImage.DOFade(.5f, .2f);
            // The wait matches the 0.2 second fade, so the text only appears once the background
            // is dimmed.
            yield return new WaitForSeconds(.2f);

            slidingTextWidgetSubPrefab.Instance.Show(localizationKey.Localize(), color);

            while (!slidingTextWidgetSubPrefab.Instance.IsDone)
            {
                yield return null;
            }

            // The second wait lets the fade-out finish before the window closes.
            backgroundImage.DOFade(0, .2f);
            yield return new WaitForSeconds(.2f);

            Close(false);
        }
    }
}
