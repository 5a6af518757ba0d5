/*
 * Plays a three-layer "drop in, hold, burst out" animation on a set of UI Text copies that all
 * show the same message, then reports completion through a callback. SetText writes the message to
 * every entry, while DoAnimation drives only the first three. Each call builds a fresh DOTween
 * sequence in three phases. Each phase starts when the previous one ends, and the caller's action
 * runs once the whole sequence completes.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class InGameRewardPopup : MonoBehaviour
{
    /// <summary>
    /// Every entry receives the SetText message. DoAnimation reads indices 0 to 2, so at least
    /// three entries are required.
    /// </summary>
    [SerializeField]
    private List<Text> textmeshes;
    [SerializeField]
    private float dropInDuration = .2f;
    [SerializeField]
    private float hoverDuration = .6f;
    [SerializeField]
    private float leaveDuration = .15f;
    [SerializeField]
    private float delay1 = 0.04f;
    [SerializeField]
    private float delay2 = 0.06f;
    [SerializeField]
    private float verticalOffset = 500f;

    public void SetText(string message)
    {
        for (int i = 0; i < textmeshes.Count; i++)
            textmeshes[i].text = message;
    }

    public void DoAnimation(System.Action animationComplete)
    {
        // The first text is the main layer. The second and third trail it with delays, lower alpha
        // and smaller start scale, which gives an echo effect.
        var txt1 = textmeshes[0];
        var txt2 = textmeshes[1];
        var txt3 = textmeshes[2];
        
        txt1.SetAlpha(1);
        txt2.SetAlpha(.5f);
        txt3.SetAlpha(.3f);
        // All three layers start verticalOffset units above their resting Y (500 by default) and
        // fall to local Y 0.
        txt1.transform.localPosition = new Vector3(0, verticalOffset, 0);
        txt2.transform.localPosition = new Vector3(0, verticalOffset, 0);
        txt3.transform.localPosition = new Vector3(0, verticalOffset, 0);
        txt1.transform.localScale = new Vector3(1, 1, 1);
        txt2.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        txt3.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        // Calling DoAnimation again while a sequence is running does not stop the earlier
        // sequence, so both would drive the same transforms.
        Sequence s = DOTween.Sequence();

        Tween drop1 = txt1.transform.DOLocalMoveY(0, dropInDuration).SetEase(Ease.OutCirc);
        Tween drop2 = txt2.transform.DOLocalMoveY(0, dropInDuration).SetDelay(delay1).SetEase(Ease.OutCirc);
        Tween drop3 = txt3.transform.DOLocalMoveY(0, dropInDuration).SetDelay(delay2).SetEase(Ease.OutCirc);

        Tween txtScale2 = txt2.transform.DOScale(1, dropInDuration).SetDelay(delay1).SetEase(Ease.OutCirc);
        Tween txtScale3 = txt3.transform.DOScale(1, dropInDuration).SetDelay(delay1).SetEase(Ease.OutCirc);

        // These tweens move to Y 0, where the drop already put the texts, so the phase only holds
        // the layers in place for about hoverDuration.
        Tween hover1 = txt1.transform.DOLocalMoveY(0, hoverDuration);
        Tween hover2 = txt2.transform.DOLocalMoveY(0, hoverDuration).SetDelay(delay1);
        Tween hover3 = txt3.transform.DOLocalMoveY(0, hoverDuration).SetDelay(delay2);

        // In the leave phase every layer grows to five times its size while fading out. The
        // trailing layers fade over 80% and 70% of leaveDuration, so they disappear a little
        // earlier than their scale tween ends.
        Tween scale1 = txt1.transform.DOScale(5, leaveDuration).SetEase(Ease.OutCirc);
        Tween scale2 = txt2.transform.DOScale(5, leaveDuration).SetDelay(delay1).SetEase(Ease.OutCirc);
        Tween scale3 = txt3.transform.DOScale(5, leaveDuration).SetDelay(delay2).SetEase(Ease.OutCirc);

        Tween fade1 = txt1.DOFade(0, leaveDuration).SetEase(Ease.OutCirc);
        Tween fade2 = txt2.DOFade(0, leaveDuration * .8f).SetDelay(delay1).SetEase(Ease.OutCirc);
        Tween fade3 = txt3.DOFade(0, leaveDuration * .7f).SetDelay(delay2).SetEase(Ease.OutCirc);

        s.Join(drop1).Join(drop2).Join(drop3).Join(txtScale2).Join(txtScale3);  // Animate them
        s.Append(hover1).Join(hover2).Join(hover3); // wait a bit
        s.Append(scale1).Join(scale2).Join(scale3).Join(fade1).Join(fade2).Join(fade3);
        // The lambda invokes animationComplete without a null check, so a null action throws only
        // when the sequence completes, not when DoAnimation is called.
        s.OnComplete(() => { animationComplete.Invoke(); });
    }
}
