/*
 * Extension helpers for DOTween: a coroutine wait that polls a tween once per frame until it
 * completes or stops being active, and three tweens that drive a TextMeshProUGUI alpha through a
 * setter lambda.
 */
using System.Collections;
using DG.Tweening;
using TMPro;

namespace DG.Tweening
{
    public static class DOTweenExtensions
    {
        public static IEnumerator WaitForCompletionEnumerator( this Tween tween )
        {
            // A null or killed tween ends the wait at once.
            while ( tween != null && tween.IsActive() && !tween.IsComplete() )
            {
                yield return null;
            }
        }

        public static Tweener DOFadeIn( this TextMeshProUGUI text, float duration )
        {
            return DOTween.To( ( t ) => { text.alpha = t; }, 0f, 1f, duration );
        }

        public static Tweener DOFadeOut( this TextMeshProUGUI text, float duration )
        {
            return DOTween.To( ( t ) => { text.alpha = t; }, 1f, 0f, duration );
        }

        public static Tweener DOFade( this TextMeshProUGUI text, float finalAlpha, float duration )
        {
            // The start value is read once, when the tween is built, not when it first plays.
            return DOTween.To( ( t ) => { text.alpha = t; }, text.alpha, finalAlpha, duration );
        }
    }
}
