/*
 * Updates all canvases, then immediately rebuilds the given object's layout. The object's
 * transform must be a RectTransform, or the cast throws.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Utility {
    public class LayoutUtil {

	    public static void ForceLayoutRebuild(GameObject toLayout) {
		    Canvas.ForceUpdateCanvases();
		    LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform) toLayout.transform);
	    }
    }
}
