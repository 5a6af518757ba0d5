namespace Pelsara.LaneRacers.UI
{
  using DG.Tweening;
  using UnityEngine;

  public class UiGlow : MonoBehaviour
  {
    [SerializeField] private Transform orb;
    [SerializeField] private Transform[] rays;

    private const float DURATION = 5f;
    private const float MAX_ROTATION = 10f;
    private const float MAX_DELAY = 0.15f;

    private void OnEnable()
    {
      this.SetupPulseSequence(this.orb);

      for (int i = 0; i < this.rays.Length; i++)
      {
        Transform rayTransform = this.rays[i];
        // Reset first because the rotation targets are absolute angles. The swing then always
        // centres on the rest pose.
        rayTransform.localRotation = Quaternion.identity;
        this.SetupRotationSequence(rayTransform);
      }
    }

    private void OnDisable()
    {
      this.orb.DOKill();

      for (int i = 0; i < this.rays.Length; i++)
      {
        Transform rayTransform = this.rays[i];
        rayTransform.DOKill();
      }
    }

    /// <summary>
    /// Creates an infinitely looping sequence of the orb scaling up and then down.
    /// </summary>
    /// <param name="orb">The transform of the orb.</param>
    private void SetupPulseSequence(Transform orb)
    {
      Ease Ease = Ease.InOutQuad;
      // Drawn again every cycle, so several glows drift out of step. One cycle lasts 10 s plus up
      // to 0.3 s of delay.
      float delay = Random.Range(0f, MAX_DELAY);

      // The scale targets are absolute, so the orb moves between 1.25 and 1.0 whatever its
      // starting scale. The callback rebuilds the sequence to loop forever.
      DOTween.Sequence()
        .SetTarget(orb)
        .Append(orb.DOScale(1.25f, DURATION).SetEase(Ease).SetDelay(delay))
        .Append(orb.DOScale(1.0f, DURATION).SetEase(Ease).SetDelay(delay))
        .AppendCallback(() => { this.SetupPulseSequence(orb); });
    }

    /// <summary>
    /// Creates an infinitely looping sequence of the ray rotating clockwise and counter clock wise.
    /// </summary>
    /// <param name="ray">The transform of the ray.</param>
    private void SetupRotationSequence(Transform ray)
    {
      Ease Ease = Ease.InOutQuad;
      float delay = Random.Range(0f, MAX_DELAY);

      // The ray goes from 0 to +10 degrees, then to -10, so each later sweep covers 20 degrees.
      DOTween.Sequence()
        .SetTarget(ray)
        .Append(ray.DOLocalRotate(new Vector3(0, 0, MAX_ROTATION), DURATION).SetEase(Ease).SetDelay(delay))
        .Append(ray.DOLocalRotate(new Vector3(0, 0, -MAX_ROTATION), DURATION).SetEase(Ease).SetDelay(delay))
        .AppendCallback(() => { this.SetupRotationSequence(ray); });
    }
  }
}
