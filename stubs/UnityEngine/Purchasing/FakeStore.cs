// Stand-in for Unity IAP's store (UnityEngine.Purchasing): a local store with no payment behind it.
// It answers unpaid: every purchase fails with PaymentDeclined, unless a test's own code sets
// FakeStore.PayNextPurchase.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// The store the stand-in opens: it offers the products it was given, at one test price (it
    /// has no price list), answers a purchase a frame later as a store does after its dialog, and
    /// has no earlier transactions to restore.
    /// </summary>
    public class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>
        /// TEST-ONLY. When a test's own code sets it, the next purchase is paid (ProcessPurchase)
        /// instead of failing, and it goes back to false. Default false; no start, setting or
        /// environment variable sets it.
        /// </summary>
        public static bool PayNextPurchase;

        private const decimal TestPrice = 0.99m;

        private readonly IStoreListener listener;

        internal FakeStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            products = new ProductCollection();
            foreach (ProductDefinition definition in definitions)
            {
                products.Add(new Product
                {
                    definition = definition,
                    metadata = new ProductMetadata
                    {
                        localizedPrice = TestPrice,
                        localizedPriceString = "$" + TestPrice.ToString("0.00", CultureInfo.InvariantCulture)
                    },
                    availableToPurchase = true
                });
            }
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            bool paid = PayNextPurchase;
            PayNextPurchase = false;
            Debug.Log("[Store] Purchase of " + product.definition.id + (paid ? ": paid" : ": unpaid, declined"));

            StoreReply.Send(() =>
            {
                if (paid)
                {
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            });
        }

        public T GetExtension<T>() where T : class
        {
            return this as T;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            StoreReply.Send(() => callback(true));
        }

        /// <summary>
        /// Delivers one answer on its first Update, then removes itself.
        /// </summary>
        private class StoreReply : MonoBehaviour
        {
            private Action reply;

            internal static void Send(Action reply)
            {
                new GameObject("StoreReply").AddComponent<StoreReply>().reply = reply;
            }

            private void Update()
            {
                Action answer = reply;
                reply = null;
                Destroy(gameObject);
                answer?.Invoke();
            }
        }
    }
}
