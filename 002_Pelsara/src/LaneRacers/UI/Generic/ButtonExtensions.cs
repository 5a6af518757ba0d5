/*
 * Coroutine helper that waits, one frame at a time, until a Button is clicked once, then detaches
 * its listener.
 */
using System.Collections;
    
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Generic
{
    public static class ButtonExtensions
    {
        public static IEnumerator WaitForClick( this Button button )
        {
            bool clicked = false;

            // The lambda captures clicked, so the loop below sees the change.
            UnityEngine.Events.UnityAction listener = delegate()
            {
                clicked = true;
            };

            button.onClick.AddListener( listener );

            while ( !clicked )
            {
                yield return null;
            }

            button.onClick.RemoveListener( listener );
        }
    }
}
