/*
 * RequiredCurrency is an enum-like asset naming a currency a purchase can require. Its collection
 * and the Hard, Money and Soft entries are resolved lazily from EnumRegistry and Values by fixed
 * key strings and kept in static fields. Each entry carries a serialized localization key for
 * showing an amount in that currency.
 */
using Pelsara.Framework.Enums;
using Pelsara.Localizations;
using UnityEngine;

namespace Pelsara.LaneRacers.Shop
{
    public class RequiredCurrency : EnumItem
    {

        private static RequiredCurrencies values;

        #region Enums

        private static RequiredCurrency hard;
        private static RequiredCurrency money;
        private static RequiredCurrency soft;

        #endregion

        /// <summary>
        /// Set per currency asset in the inspector and exposed read-only through
        /// AmountLocalizationKey.
        /// </summary>
        [SerializeField]
        private LocalizationKey amountLocalizationKey;

        /// <summary>
        /// A null result from the registry is not stored, so the lookup repeats until the
        /// collection exists.
        /// </summary>
        public static RequiredCurrencies Values
        {
            get
            {
                if (values == null)
                {
                    values = (RequiredCurrencies)EnumRegistry.GetEnum("9ac10314e86196141a8ce7b23d24df57");
                }

                return values;
            }
        }


        /// <summary>
        /// Hard, Money and Soft each stay null until Values is available, and each caches its entry
        /// after the first successful lookup.
        /// </summary>
        public static RequiredCurrency Hard
        {
            get
            {
                if (hard == null && Values != null)
                {
                    hard = (RequiredCurrency)Values.GetEnumItem("ba984b95fcc029e4cac78aab13a5de51");
                }

                return hard;
            }
        }

        public static RequiredCurrency Money
        {
            get
            {
                if (money == null && Values != null)
                {
                    money = (RequiredCurrency)Values.GetEnumItem("1b060d6ec52c5764a9a8b3017d1b39b1");
                }

                return money;
            }
        }

        public static RequiredCurrency Soft
        {
            get
            {
                if (soft == null && Values != null)
                {
                    soft = (RequiredCurrency)Values.GetEnumItem("a5692450cd947a54f808668ca58b6b84");
                }

                return soft;
            }
        }

        public LocalizationKey AmountLocalizationKey => amountLocalizationKey;
    }

    
}
