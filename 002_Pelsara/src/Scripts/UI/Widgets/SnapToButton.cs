/*
 * Button whose first child RawImage, found in Awake, shows the texture passed to SetValues
 * alongside a stored text value. The image fades and shrinks as the percent given to UpdateVisuals
 * rises.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI.Widgets
{
    public class SnapToButton : Button
    {
        private const float SCALE_MULTIPLIER = 0.3f;
        private RawImage childImage;
        public string TextValue;

        protected override void Awake()
        {
            base.Awake();
            childImage = GetComponentInChildren<RawImage>();
        }

        public void UpdateVisuals(float percent)
        {
            childImage.SetAlpha(1 - percent);
            // Percent 0 gives alpha 1 and scale 1, 0.5 gives alpha 0.5 and scale 0.85, and 1 gives
            // alpha 0 and scale 0.7.
            var scaleValue = 1 - SCALE_MULTIPLIER * percent;
            childImage.transform.localScale = new Vector3(scaleValue, scaleValue, scaleValue);
        }

        public void SetValues(string text, Texture2D localeFlagTexture)
        {
            TextValue = text;
            childImage.texture = localeFlagTexture;
        }
    }
}
