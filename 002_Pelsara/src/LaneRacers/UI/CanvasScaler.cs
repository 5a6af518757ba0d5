/*
 * Replaces the scale-with-screen-size mode with one rule: fit the screen's narrower side to the
 * reference resolution.
 */
namespace Pelsara.LaneRacers.UI
{
  using UnityEngine;

  public class CanvasScaler : UnityEngine.UI.CanvasScaler
  {
    protected override void HandleScaleWithScreenSize()
    {
      Vector2 screen = new Vector2(Screen.width, Screen.height);

      float scaleFactor = this.GetAspectRatioScaleFactor(screen);

      this.SetScaleFactor(scaleFactor);
      this.SetReferencePixelsPerUnit(this.m_ReferencePixelsPerUnit);
    }

    private float GetAspectRatioScaleFactor(Vector2 vector2)
    {
      // A screen taller than the reference aspect is scaled by its width ratio, and any other
      // screen by its height ratio. For example, 1080x2400 against 1080x1920 uses 1080/1080 = 1.
      // Pow(2, log2(r)) returns r itself.
      bool useHeight = (vector2.y / vector2.x > this.m_ReferenceResolution.y / this.m_ReferenceResolution.x);

      if (useHeight)
      {
        return Mathf.Pow(2, Mathf.Log(vector2.x / this.m_ReferenceResolution.x, 2));
      }
      else
      {
        return Mathf.Pow(2, Mathf.Log(vector2.y / this.m_ReferenceResolution.y, 2));
      }
    }
  }
}
