/*
 * Fits the main camera's viewport to the screen area covered by this UI rect, so the 3D view
 * renders only inside that region of the window. OnWindowInitialized must run first, since it
 * caches the rect and the parent canvas. Showing the window sets the viewport and enables Update,
 * which refits it when the rect moves or resizes. Hiding restores the full-screen viewport and
 * stops the per-frame checks.
 */
namespace Pelsara.Framework.UserInterface.Utilities
{
  using UnityEngine;

  public class ViewportRectGuide : MonoBehaviour, IOnWindowInitialized, IOnWindowShow, IOnWindowHidden
  {
    private RectTransform rectTransform;
    private Canvas canvas;

    public void OnWindowInitialized(Window window)
    {
      this.rectTransform = (RectTransform)this.transform;
      this.canvas = this.GetComponentInParent<Canvas>();
    }

    public void OnWindowShow()
    {
      this.UpdateViewport(Camera.main);
      this.enabled = true;
    }

    public void OnWindowHidden()
    {
      Camera.main.rect = new Rect(0, 0, 1, 1);
      this.enabled = false;
    }

    private void Update()
    {
      if (!this.rectTransform.hasChanged) return;
      this.UpdateViewport(Camera.main);
      this.rectTransform.hasChanged = false;
    }

    private void UpdateViewport(Camera camera)
    {
      Vector3[] corners = new Vector3[4];
      this.rectTransform.GetWorldCorners(corners);
      // Corner 0 is bottom-left and corner 2 is top-right. Dividing by the screen size turns
      // pixels into viewport units, so on a 1080x1920 screen a rect from (0,192) to (1080,1920)
      // gives (0,0.1)-(1,1).
      Vector3 leftCorner = this.canvas.worldCamera.WorldToScreenPoint(corners[0]);
      Vector3 rightCorner = this.canvas.worldCamera.WorldToScreenPoint(corners[2]);
      camera.rect = Rect.MinMaxRect(leftCorner.x / Screen.width, leftCorner.y / Screen.height, rightCorner.x / Screen.width,
        rightCorner.y / Screen.height);
    }
  }
}
