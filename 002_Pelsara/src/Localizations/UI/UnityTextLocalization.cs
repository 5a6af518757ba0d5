/*
 * Localizes a Unity UI Text on the same object. It can swap the font according to the current
 * language's config, and it aligns the text upper right for right-to-left cultures.
 */
using UnityEngine;
using UnityEngine.UI;
using Pelsara.Localizations.UI;

namespace Pelsara.Localizations.UI
{
    /// <summary>
    /// Attach to a UnityUI Text component to enable it being localized.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class UnityTextLocalization : BaseTextLocalization
    {
        private Text cachedTextComponent;

        public Text TextComponent
        {
            get
            {
                if (cachedTextComponent == null)
                {
                    cachedTextComponent = GetComponent<Text>();
                }
                return cachedTextComponent;
            }
        }

        [SerializeField]
        private bool useGlobalLanguageConfig = true;

        protected override void UpdateLanguageData()
        {
            if (!useGlobalLanguageConfig)
            {
                return;
            }

            Font replacement;
            // The config is picked by the current language name. The component's present font is
            // looked up as an original, so once a font is replaced, later lookups search for the
            // replacement font.
            if (Localization.GetLanguageConfig(out currentLanguageConfig))
            {
                if (currentLanguageConfig.HasReplacementForFont(TextComponent.font, out replacement))
                {
                    if (TextComponent.font != replacement)
                    {
                        TextComponent.font = replacement;
                    }
                }
            }
        }

        protected override void SetText(string localizedText)
        {
            TextComponent.text = localizedText;
        }

        protected override void UpdateAlignment()
        {
            if (!useLanguageAlignment)
            {
                return;
            }

            if (Localization.CultureInfo != null && Localization.CultureInfo.TextInfo.IsRightToLeft)
            {
                // Any alignment becomes UpperRight. Left-to-right languages leave the alignment as
                // it is.
                TextComponent.alignment = TextAnchor.UpperRight;
            }
        }

        protected override void ToggleComponent(bool isOn)
        {
            TextComponent.enabled = isOn;
        }
    }
}
