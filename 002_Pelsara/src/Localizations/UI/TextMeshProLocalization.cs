/*
 * Localizes a TextMeshProUGUI on the same object. Text is written straight to the component and no
 * font is changed on language switches. When language alignment is enabled, a right-to-left
 * culture mirrors the alignment before each text update.
 */
using Pelsara.Localizations.UI;
using UnityEngine;

namespace Pelsara.Localizations.UI
{
    /// <summary>
    /// Attach to a TextMeshProUGUI component to enable it being localized.
    /// </summary>
    [RequireComponent(typeof(TMPro.TextMeshProUGUI))]
    public class TextMeshProLocalization : BaseTextLocalization
    {
        private TMPro.TextMeshProUGUI cachedTextComponent;

        /// <summary>
        /// Fetched from the same GameObject on first use and cached. RequireComponent keeps one
        /// present.
        /// </summary>
        public TMPro.TextMeshProUGUI TextComponent
        {
            get
            {
                if (cachedTextComponent == null)
                {
                    cachedTextComponent = GetComponent<TMPro.TextMeshProUGUI>();
                }
                return cachedTextComponent;
            }
        }

        /// <summary>
        /// Left empty, so language configs with font replacements have no effect on this component.
        /// </summary>
        protected override void UpdateLanguageData() { }

        protected override void SetText(string localizedText)
        {
            TextComponent.text = localizedText;
        }

        protected override void UpdateAlignment()
        {
            // Called before SetText on every refresh, so the mapping below runs on each update
            // while the culture is right-to-left.
            if (!useLanguageAlignment)
            {
                return;
            }

            // Mirrors only the left alignments; right alignments are kept, and any other alignment,
            // including centred text, becomes TopRight. Switching back to a left-to-right language
            // does not restore the original.
            if (Localization.CultureInfo != null && Localization.CultureInfo.TextInfo.IsRightToLeft)
            {
                // Right-to-left is read from the CultureInfo chosen by the last ChangeLanguage.
                // That value stays null when no culture's English name matches the language name,
                // which leaves alignment untouched. Each left option maps to the right option at
                // the same vertical position, for example MidlineLeft to MidlineRight.
                switch (TextComponent.alignment)
                {
                    case TMPro.TextAlignmentOptions.TopLeft:
                        TextComponent.alignment = TMPro.TextAlignmentOptions.TopRight;
                        break;
                    case TMPro.TextAlignmentOptions.Left:
                        TextComponent.alignment = TMPro.TextAlignmentOptions.Right;
                        break;
                    case TMPro.TextAlignmentOptions.BottomLeft:
                        TextComponent.alignment = TMPro.TextAlignmentOptions.BottomRight;
                        break;
                    case TMPro.TextAlignmentOptions.BaselineLeft:
                        TextComponent.alignment = TMPro.TextAlignmentOptions.BaselineRight;
                        break;
                    case TMPro.TextAlignmentOptions.MidlineLeft:
                        TextComponent.alignment = TMPro.TextAlignmentOptions.MidlineRight;
                        break;
                    case TMPro.TextAlignmentOptions.CaplineLeft:
                        TextComponent.alignment = TMPro.TextAlignmentOptions.CaplineRight;
                        break;
                    case TMPro.TextAlignmentOptions.TopRight:
                    case TMPro.TextAlignmentOptions.Right:
                    case TMPro.TextAlignmentOptions.BottomRight:
                    case TMPro.TextAlignmentOptions.BaselineRight:
                    case TMPro.TextAlignmentOptions.MidlineRight:
                    case TMPro.TextAlignmentOptions.CaplineRight:
                        break;
                    default:
                        TextComponent.alignment = TMPro.TextAlignmentOptions.TopRight;
                        break;
                }
            }
        }

        /// <summary>
        /// Turns only the TextMeshProUGUI component on or off, not the GameObject.
        /// </summary>
        protected override void ToggleComponent(bool isOn)
        {
            TextComponent.enabled = isOn;
        }
    }
}
