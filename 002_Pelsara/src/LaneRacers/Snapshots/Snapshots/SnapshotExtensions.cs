/*
 * Helpers for snapshot rendering: an extension that hands a renderer instance back to
 * SnapshotSystem, and a RawImage that keeps its AspectRatioFitter matched to the texture. A
 * RenderTexture factory also tracks the count of textures and an estimate of their memory. Free
 * textures from Obtain through Release or SafeRelease so the counters stay balanced.
 */
using System;
using Pelsara.LaneRacers.Snapshots.Camera;
using UnityEngine;

using UnityEngine.UI;

namespace Pelsara.LaneRacers.Snapshots.Snapshots {

  public static class IRendererInstanceExtensions {

    public static void Release(this IRendererInstance instance) {
      SnapshotSystem.Release(instance);
    }
  }

  [RequireComponent(typeof(AspectRatioFitter))]
  public class NonUniformRawImage : RawImage {
    private AspectRatioFitter aspectRatioFitter;

    private AspectRatioFitter AspectRatioFitter {
      get {
        if (aspectRatioFitter == null) {
          aspectRatioFitter = GetComponent<AspectRatioFitter>();
        }

        return aspectRatioFitter;
      }
    }

    public override void SetMaterialDirty() {
      base.SetMaterialDirty();

      if (this.texture != null) {
        // For example, a 1920x1080 texture sets the ratio to 1920/1080, about 1.78.
        AspectRatioFitter.aspectRatio = (float)this.texture.width / (float)this.texture.height;
      }
    }
  }

  public static class RenderTextures {

    private static int renderTextureCount;

    private static int renderTextureMemoryUsed;

    public static RenderTexture Obtain(int width, int height, int depth = 16) {
      RenderTexture renderTexture = new RenderTexture(width, height, depth);

      // The estimate is 4 colour bytes plus depth/8 bytes per pixel; a 1024x1024 texture at depth
      // 16 adds 1024*1024*6 = 6,291,456 bytes.
      renderTextureMemoryUsed += width * height * (4 + depth / 8);
      renderTextureCount += 1;

      return renderTexture;
    }

    public static void Release(RenderTexture renderTexture) {
      // The amount is recomputed from the texture's own size and depth, and it matches what Obtain
      // added only if those are unchanged.
      renderTextureMemoryUsed -= renderTexture.width * renderTexture.height * (4 + renderTexture.depth / 8);
      renderTextureCount -= 1;

      renderTexture.Release();
      UnityEngine.Object.Destroy(renderTexture);

      LogStatus();
    }

    public static void SafeRelease(this RenderTexture renderTexture) {
      if (renderTexture != null) {
        Release(renderTexture);
      }
    }

    private static void LogStatus() {
      // Integer division rounds down, so 6,291,456 bytes is logged as 6 MB.
      Debug.Log("Render texture count = " + renderTextureCount + " Memory used: " + renderTextureMemoryUsed / 1024 / 1024 + " MB");
    }
  }
}
