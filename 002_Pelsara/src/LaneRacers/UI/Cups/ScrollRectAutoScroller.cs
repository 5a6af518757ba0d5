/*
 * Makes a horizontal scroll view drift back and forth on its own. On enable, a tween ramps the
 * speed toward maxScrollSpeed after a delay. Each frame, the speed is written as horizontal
 * velocity until the view passes either end; there the position is clamped, the direction flips
 * and the ramp restarts from zero. Dragging stops the drift, and releasing restarts it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Pelsara.LaneRacers.UI.Cups
{
  [RequireComponent(typeof(ScrollRect))]
  public class ScrollRectAutoScroller : MonoBehaviour, 
    IBeginDragHandler, IEndDragHandler {

    [SerializeField]
    private float maxScrollSpeed = 10;

    [SerializeField]
    private float scrollDelay = 2.5f;

    [SerializeField]
    private float timeToMaxSpeed = 5f;

    private ScrollRect scrollRect;

    private float scrollSpeed;
    private Tween tween;

    /// <summary>
    /// Starts at -1 and is negated at each end, so it alternates between -1 and 1.
    /// </summary>
    private int directionFlipper = -1;

    private void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
    }

    private void OnEnable()
    {
      EnableAutoScroller();
    }

    private void OnDisable()
    {
      DisableAutoScroller();
    }

    private void EnableAutoScroller()
    {
      KillTween();
      
      // With the defaults, the view waits 2.5 seconds and then speeds up to 10 over 5 seconds.
      tween = DOTween.To(
        () => scrollSpeed,
        (value) => scrollSpeed = value,
        maxScrollSpeed,
        timeToMaxSpeed).SetDelay(scrollDelay);
    }

    private void DisableAutoScroller()
    {
      KillTween();

      scrollSpeed = 0;
    }

    private void KillTween()
    {
      if (tween != null)
        tween.Kill();
    }

    private void Update()
    {
      // While the speed is zero, velocity is not touched, so a user fling keeps its own motion.
      if (Mathf.Approximately(scrollSpeed, 0))
        return;

      scrollRect.velocity = new Vector2(scrollSpeed * directionFlipper, 0);
      
      var normalizedPositionX = scrollRect.horizontalNormalizedPosition;
      
      if (normalizedPositionX > 1 || normalizedPositionX < 0)
      {
        // A position of 1.03 is set back to 1, and -0.02 is set back to 0.
        scrollRect.horizontalNormalizedPosition = normalizedPositionX > 0 ? 1 : 0;
        directionFlipper *= -1;

        // Resets the speed to zero and starts a fresh delayed ramp in the new direction.
        DisableAutoScroller();
        EnableAutoScroller();
      }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
      DisableAutoScroller();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
      EnableAutoScroller();
    }
  }
}
