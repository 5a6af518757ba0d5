/*
 * Base Unity component that keeps one text element localized. On Start it subscribes to
 * Localization's static language-change event and refreshes both language data and text; on
 * destroy it unsubscribes. Text comes from an assigned LocalizationKey when present, otherwise
 * from the serialized key. It is formatted with parameters from an optional handler, optionally
 * upper-cased, and passed to the subclass after the subclass updates alignment.
 */
using UnityEngine;

namespace Pelsara.Localizations.UI
{
    /// <summary>
    /// A base class for localizing the components that inherit from it
    /// It handles the part of subscribing to update language event
    /// </summary>
    public abstract class BaseTextLocalization : MonoBehaviour
    {
        public delegate string[] GetParameters();

        [SerializeField]
        private string key;

        [SerializeField]
        private bool updateInEditor = true;

        [SerializeField]
        private bool upperCase = false;

        [SerializeField]
        protected bool useLanguageAlignment = false;

        protected abstract void UpdateLanguageData();

        protected abstract void SetText(string localizedText);
        protected abstract void UpdateAlignment();
        protected abstract void ToggleComponent(bool isOn);

        protected LanguageConfig currentLanguageConfig;

        public string LocalizationKey { get { return key; } }


        private string[] parameters;
        private bool started;
        /// <summary>
        /// Set through Key. When present, it takes precedence over the serialized key.
        /// </summary>
        private LocalizationKey? extendedLocalizationKey;

        public LocalizationKey? Key
        {
            get
            {
                return extendedLocalizationKey;
            }
            set
            {
                extendedLocalizationKey = value;
                // Before Start the text is not refreshed here, because Start localizes it.
                if (started)
                {
                    LocalizeText();
                }
            }
        }

        private bool updatingContinuously = false;
        public void SetUpdateContinuously(bool updateContinuously)
        {
            updatingContinuously = updateContinuously;
        }

        private void Start()
        {
            started = true;
            // UpdateLanguageData is subscribed before LocalizeText, so on a language change a
            // subclass can swap fonts before the new text is set.
            Localization.OnLanguageChangeEvent += UpdateLanguageData;
            Localization.OnLanguageChangeEvent += LocalizeText;
            UpdateLanguageData();
            LocalizeText();
        }

        private void LocalizeText()
        {
            string localized = null;
            if (extendedLocalizationKey != null)
            {
                localized = extendedLocalizationKey.Value.Localized;
            }
            else
            {
                if (!string.IsNullOrEmpty(key))
                {
                    localized = Localization.Localize(key);
                }

                // Reached only with an empty serialized key, because Localization.Localize falls
                // back to a NOLOC: string for unknown keys.
                if (localized == null)
                {
                    localized = string.Empty;
                }
            }

            // Parameters keep the last handler result, and without a handler they stay unchanged.
            UpdateParameters();

            // Outside debug builds, text with a {0} placeholder but no parameters is blanked.
            // Debug builds show it raw.
            bool missingParameters = !Debug.isDebugBuild && localized.Contains("{0}") && (parameters == null || parameters.Length == 0);

            if (missingParameters)
            {
                localized = string.Empty;
            }
            else if (parameters != null && parameters.Length > 0)
            {
                string original = localized;
                try
                {
                    localized = string.Format(original, parameters);
                }
                catch (System.FormatException)
                {
                    // With more placeholders than parameters or a malformed brace, the text is
                    // shown unformatted.
                    localized = original;
                }
            }

            if (upperCase)
            {
                // Applied after formatting, so parameter values are upper-cased too.
                localized = localized.ToUpper();
            }

            UpdateAlignment();
            SetText(localized);
        }

        private void UpdateParameters()
        {
            if (getParametersHandler != null)
            {
                parameters = getParametersHandler();
            }
        }

        private void OnDestroy()
        {
            started = false;
            // The event is static, so without this step a destroyed component would stay
            // subscribed.
            Localization.OnLanguageChangeEvent -= UpdateLanguageData;
            Localization.OnLanguageChangeEvent -= LocalizeText;
        }

        private GetParameters getParametersHandler;

        public void SetParametersHandler(GetParameters parameterDelegate)
        {
            getParametersHandler = parameterDelegate;

            // Refreshes at once, even before Start.
            LocalizeText();
        }

        private void Update()
        {
            if (updatingContinuously)
            {
                LocalizeText();
            }
        }
    }
}
