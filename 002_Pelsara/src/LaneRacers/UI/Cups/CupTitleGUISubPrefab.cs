/*
 * Pops the cup title in and out by scaling its instance with DOTween. Each call first snaps the
 * scale to the starting end and then tweens to the other end over half a second; when not
 * animated, the tween completes at once. The title can start hidden and, unless switched off,
 * animates in on every window show.
 */
using DG.Tweening;
using Pelsara.Framework.SubPrefab;
using Pelsara.Framework.UserInterface;
using UnityEngine;

namespace Pelsara.LaneRacers.UI.Cups
{
  public class CupTitleGUISubPrefab : SubPrefab<CupTitleGUI>, IOnWindowShow
  {
    [SerializeField]
    private bool startHidden = false;

    [SerializeField]
    private bool autoAnimateOnWindowShow = true;

    void IOnWindowShow.OnWindowShow()
    {
      if (!autoAnimateOnWindowShow)
      {
        return;
      }
      Show();
    }

    public override void OnInstantiate()
    {
      base.OnInstantiate();
      
      // Only in play mode, so the scale is not changed while editing outside play.
      if (Application.isPlaying && startHidden)
        Hide(false);
    }

    public void Show(bool animated = true)
    {
      Instance.transform.localScale = Vector3.zero;
      
      var tweener = Instance.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
      if (!animated)
      {
        // Completing the tween jumps straight to scale 1.
        tweener.Complete();
      }
    }

    public void Hide(bool animated = true)
    {
      Instance.transform.localScale = Vector3.one;
      
      var tweener = Instance.transform.DOScale(0f, 0.5f).SetEase(Ease.InBack);
      if (!animated)
      {
        tweener.Complete();
      }
    }
  }
}
