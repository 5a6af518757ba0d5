/*
 * ProductConfig is an enum-like asset for one in-app purchase product. It maps the current
 * platform and app bundle to a store product ID and wraps the Unity IAP Product handed to it
 * through Setup. It also asks the player data service whether that ID has already been bought. The
 * collection and three hard-currency pack entries are resolved lazily from EnumRegistry by fixed
 * key strings.
 */
using System;
using System.Globalization;
using Pelsara.Framework;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.PlayerSaveData;
using UnityEngine;
using UnityEngine.Purchasing;

// ReSharper disable InconsistentNaming

namespace Pelsara.LaneRacers.Store
{
    public class ProductConfig : EnumItem
    {
        private static ProductConfigs values;

        private static ProductConfig hardCurrencySmall;
        private static ProductConfig hardCurrencyMedium;
        private static ProductConfig hardCurrencyLarge;

        /// <summary>
        /// One entry per platform and bundle pair. ProductID picks the entry whose platform and
        /// bundle identifier both match the running application.
        /// </summary>
        [SerializeField]
        private ProductIdentifier[] availableProductIdentifiers;

        [SerializeField]
        private ProductType productType;

        [SerializeField][HideInInspector]
        private Product product;

        /// <summary>
        /// Not serialized, so it is recomputed once per loaded instance rather than stored in the
        /// asset.
        /// </summary>
        [NonSerialized]
        private string cachedProductID;

        private ServiceReference<BasePlayerDataService> playerDataService;

        #region Utilities

        public static ProductConfigs Values
        {
            get
            {
                if (values == null)
                {
                    values = (ProductConfigs)EnumRegistry.GetEnum("b329eaf8179601746adcb8f4f521492f");
                }

                return values;
            }
        }

        public static ProductConfig HardCurrencySmall
        {
            get
            {
                if (hardCurrencySmall == null && Values != null)
                {
                    hardCurrencySmall = (ProductConfig)Values.GetEnumItem("7e0be9da908e90348ac03fa4fda220de");
                }

                return hardCurrencySmall;
            }
        }

        public static ProductConfig HardCurrencyMedium
        {
            get
            {
                if (hardCurrencyMedium == null && Values != null)
                {
                    hardCurrencyMedium = (ProductConfig)Values.GetEnumItem("cd0d1daf22198da4389bc630d3162b29");
                }

                return hardCurrencyMedium;
            }
        }

        public static ProductConfig HardCurrencyLarge
        {
            get
            {
                if (hardCurrencyLarge == null && Values != null)
                {
                    hardCurrencyLarge = (ProductConfig)Values.GetEnumItem("fabb12e21dc560546a479deb58ce67a6");
                }

                return hardCurrencyLarge;
            }
        }

        public string ProductID
        {
            get
            {
                // Only an empty cache triggers the search. If the cache ends up holding Name, it
                // is reused as well.
                if (string.IsNullOrEmpty(cachedProductID))
                {
                    // The loop does not stop at a match. When several entries match both platform
                    // and bundle, the last one's ID is kept.
                    for (int i = 0; i < availableProductIdentifiers.Length; i++)
                    {
                        ProductIdentifier identifier = availableProductIdentifiers[i];
                        if (identifier.Platform != Application.platform) continue;
                        if (identifier.BundleIdentifier != Application.identifier) continue;

                        cachedProductID = identifier.ProductID;

                        // A matching entry with an empty ID falls back to the asset Name. An error
                        // is logged only outside the editor.
                        if (string.IsNullOrEmpty(cachedProductID))
                        {
                            if (!Application.isEditor)
                            {
                                Debug.LogError("No product id found for " + Name);
                            }

                            cachedProductID = Name;
                        }
                    }

                    // Reached when no entry matched the platform and bundle at all. Name then
                    // serves as the product ID.
                    if (string.IsNullOrEmpty(cachedProductID))
                    {
                        Debug.Log("Couldn't not found Product ID for :" + this + " platform: " + Application.platform +
                                  " using the name instead");
                        cachedProductID = Name;
                    }
                }

                return cachedProductID;
            }
        }

        public Product Product => product;

        public ProductType ProductType => productType;

        /// <summary>
        /// Before Setup supplies a store product, this returns a fixed 0.99. After that it returns
        /// the store's localized price from the product metadata.
        /// </summary>
        public decimal Price
        {
            get
            {
                if (product == null)
                {
                    return decimal.Parse("0.99", CultureInfo.InvariantCulture);
                }
                else
                    return product.metadata.localizedPrice;
            }
        }
        #endregion

        /// <summary>
        /// Should be called once the store has products, since Price and IsAvailable only reflect
        /// store data after this assignment.
        /// </summary>
        public void Setup(Product product)
        {
            this.product = product;
        }

        /// <summary>
        /// Resolves ProductID, running the platform search on first use, and asks the player data
        /// service's saved data whether that ID has been purchased.
        /// </summary>
        public bool IsOwned => playerDataService.Reference.PlayerData.IsProductPurchased(ProductID);

        /// <summary>
        /// False until Setup has provided a product. After that it follows the store's
        /// availableToPurchase flag.
        /// </summary>
        private bool IsAvailable
        {
            get
            {
                if (product == null)
                {
                    return false;
                }

                return product.availableToPurchase;
            }
        }

        #region Types

        /// <summary>
        /// Serialized so the per-platform IDs can be edited on the asset in the inspector.
        /// </summary>
        [Serializable]
        private struct ProductIdentifier
        {
            public RuntimePlatform Platform;
            public string ProductID;
            public string BundleIdentifier;
        }

        #endregion
    }
    
}
