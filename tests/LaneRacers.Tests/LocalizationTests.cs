/*
 * Localization is static, so each test resets the engine and loads either the game's data
 * (DataFolder.Game) or resources given as name and JSON pairs (DataFolder.Temp). Language files
 * are CSV TextAssets whose header row is "Key,<language>". Keys are looked up by Localize or
 * through a LocalizationKey, whose parameters are read again each time it is localized. A
 * UnityTextLocalization component sets its Text, realigning it for right-to-left languages when
 * asked.
 */
using System;
using Pelsara.Localizations;
using Pelsara.Localizations.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace LaneRacers.Tests
{
    /// <summary>
    /// Strings by key from LocalizationData and its language files, parameters filled in,
    /// the language chosen at run time and right-to-left alignment of a localized UI text.
    /// </summary>
    public class LocalizationTests : IDisposable
    {
        public LocalizationTests()
        {
            Engine.Reset();
        }

        /// <summary>
        /// Later tests find the game's English texts again.
        /// </summary>
        public void Dispose()
        {
            // The reset drops any temporary data, and the game's English is then loaded, so a test
            // that ended in Arabic or in temporary data doesn't change the texts later tests find.
            Engine.Reset();
            using (DataFolder.Game())
            {
                Localization.ChangeLanguage("english", true);
            }
        }

        [Fact]
        public void KeysGiveTheGamesTextsWithTheirParametersFilledIn()
        {
            using (DataFolder.Game())
            {
                Localization.ChangeLanguage("english", true);
                int coins = 5;
                // The parameter is a delegate, so later changes to coins show up without a new
                // key.
                LocalizationKey amount = new LocalizationKey("General.SoftCurrencyAmount", () => coins);
                Text label = new GameObject("Coins").AddComponent<UnityTextLocalization>().TextComponent;
                label.GetComponent<UnityTextLocalization>().Key = amount;
                // The step lets the component fill its label with the localized key.
                Runner.Step();

                Assert.Equal("Coins", Localization.Localize("General.SoftCurrency"));
                // A missing key gives "NOLOC:" followed by the key, not an exception.
                Assert.Equal("NOLOC:General.NoSuchText", Localization.Localize("General.NoSuchText"));
                Assert.Equal("5 Coins", label.text);
                coins = 12;
                // The new count is picked up by reading Localized again.
                Assert.Equal("12 Coins", amount.Localized);
            }
        }

        [Fact]
        public void ChangingLanguageRelocalizesTextsAlignsRightToLeftAndFallsBackToTheFirstLanguage()
        {
            // Two languages, each a one-row CSV, and a Label prefab whose localization component
            // has useLanguageAlignment set.
            using (DataFolder.Temp(
                "LocalizationData", "{ '$type': 'Pelsara.Localizations.LocalizationData', 'currentLanguage': 'english', 'availableRawLanguages': [ 'Localization/english', 'Localization/arabic' ] }",
                "Localization/english", "{ '$type': 'UnityEngine.TextAsset', 'm_Text': 'Key,English\\nGeneral.SoftCurrency,Coins' }",
                "Localization/arabic", "{ '$type': 'UnityEngine.TextAsset', 'm_Text': 'Key,Arabic\\nGeneral.SoftCurrency,\u0639\u0645\u0644\u0627\u062a' }",
                "Label", "{ '$type': 'GameObject', 'name': 'Label', 'components': [ { '$type': 'UnityEngine.UI.Text' }, { '$type': 'Pelsara.Localizations.UI.UnityTextLocalization', 'key': 'General.SoftCurrency', 'useLanguageAlignment': true } ] }"))
            {
                Localization.ChangeLanguage("english", true);
                Text label = Object.Instantiate(Resources.Load<GameObject>("Label")).GetComponent<Text>();
                Runner.Step();
                Assert.Equal("Coins", label.text);
                Assert.NotEqual(TextAnchor.UpperRight, label.alignment);

                // Changing the language updates the existing label right away, with no frame
                // stepped.
                Localization.ChangeLanguage("arabic");
                Assert.Equal("\u0639\u0645\u0644\u0627\u062a", label.text);
                Assert.True(Localization.CultureInfo.TextInfo.IsRightToLeft);
                Assert.Equal(TextAnchor.UpperRight, label.alignment);

                // An unknown language falls back to the first listed file. GetLanguage then
                // reports "English" as the header row spells it, not the "english" that was
                // requested.
                Localization.ChangeLanguage("klingon");
                Assert.Equal("Coins", label.text);
                Assert.Equal("English", Localization.GetLanguage());
            }
        }

        [Fact]
        public void KeysThatDifferOnlyInCaseShareOneEntryAndTheLaterRowWins()
        {
            // Two rows whose keys differ only in case: the lookup finds "Coins", from the later
            // row.
            using (DataFolder.Temp(
                "LocalizationData", "{ '$type': 'Pelsara.Localizations.LocalizationData', 'currentLanguage': 'english', 'availableRawLanguages': [ 'Localization/english' ] }",
                "Localization/english", "{ '$type': 'UnityEngine.TextAsset', 'm_Text': 'Key,English\\nGeneral.SoftCurrency,Coin\\ngeneral.softcurrency,Coins' }"))
            {
                Localization.ChangeLanguage("english", true);
                Assert.Equal("Coins", Localization.Localize("General.SoftCurrency"));
            }
        }
    }
}
