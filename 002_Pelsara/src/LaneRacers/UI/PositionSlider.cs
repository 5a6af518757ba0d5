/*
 * Moves a fill RectTransform horizontally between two anchored x positions according to a clamped
 * 0 to 1 value.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class PositionSlider : MonoBehaviour
    {
        [SerializeField]
        protected RectTransform fillTransform;
        [SerializeField]
        protected float initialPosition, finalPosition;

        [SerializeField, Range(0.0f, 1.0f)]
        protected float value;
        public virtual float Value
        {
            get
            {
                return this.value;
            }

            set
            {
                // Out-of-range input is clamped: 1.5 becomes 1 and -0.2 becomes 0.
                this.value = Mathf.Clamp(value, 0.0f, 1.0f);
                this.UpdateFillPosition();
            }
        }

        private void UpdateFillPosition()
        {
            // Linear mapping: with initialPosition -100, finalPosition 100 and value 0.25, x =
            // -100 + 200 × 0.25 = -50; y is kept unchanged.
            float amount = this.finalPosition - this.initialPosition;
            amount = this.initialPosition + amount * this.value;
            this.fillTransform.anchoredPosition = new Vector2(amount, this.fillTransform.anchoredPosition.y);
        }

        /// <summary>
        /// Refreshes the fill in the editor when serialized values change, and skips this until
        /// fillTransform is assigned.
        /// </summary>
        private void OnValidate()
        {
            if (null == this.fillTransform)
            {
                return;
            }

            this.UpdateFillPosition();
        }
    }
}
