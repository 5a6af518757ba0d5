/*
 * ProductConfig subtype that adds hard-currency data set in the inspector: an amount, a store
 * image and an optional discount banner with its label. The amount, banner flag and label are
 * exposed read-only.
 */
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;

namespace Pelsara.LaneRacers.Store
{
    public class HardCurrencyProductConfig : ProductConfig
    {
        [SerializeField] private int amount;
        [SerializeField] private Texture storeImage;
        [SerializeField] private bool showDiscountBanner;
        /// <summary>
        /// The HideIf attribute ties this field's inspector visibility to showDiscountBanner.
        /// </summary>
        [SerializeField, HideIf(nameof(showDiscountBanner), false)] private string discountLabel;

        public int Amount => amount;
        public bool ShowDiscountBanner => showDiscountBanner;
        public string DiscountLabel => discountLabel;

        private static ServiceReference<BasePlayerDataService> playerDataService = new ServiceReference<BasePlayerDataService>();
    }
}
