/*
 * Helpers that change one axis of a RectTransform's anchoredPosition.
 */
using UnityEngine;

public static class RectTransformExtensins
{
    public static void SetAnchorPosX(this RectTransform rectTransform, float value)
    {
        // anchoredPosition returns a Vector2 copy, so the copy is edited and then assigned back.
        var anchor = rectTransform.anchoredPosition;
        anchor.x = value;
        rectTransform.anchoredPosition = anchor;
    }

    public static void SetAnchorPosY(this RectTransform rectTransform, float value)
    {
        var anchor = rectTransform.anchoredPosition;
        anchor.y = value;
        rectTransform.anchoredPosition = anchor;
    }
}
