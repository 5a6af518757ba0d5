/*
 * Runs the in-game shop. One frame after Awake it builds the item lists from sheets and from saved
 * shop data, registers every item that has a ProductConfig with Unity IAP, and then flags itself
 * initialized. Purchase shows a confirm window when the player can afford an item, or else an
 * upsell popup offering a currency pack. Hard and soft currency purchases finish at once.
 * Real-money purchases finish later through the IStoreListener callbacks. Between those two steps,
 * onPurchaseProcessedCallback and currentPurchasingItem hold the pending money purchase. Daily
 * deals are rebuilt when the calendar date changes, and the third slot alternates between skins
 * and trails.
 */
namespace Pelsara.LaneRacers.Shop
{
    using Framework.Core.ServiceLocator;
    using Framework.Enums;
    using Framework.Routines;
    using Framework.TweakPanel;
    using Framework.UserInterface;
    using LaneRacers.EventTracking;
    using LaneRacers.Metagame.Rewards;
    using LaneRacers.PlayerSaveData;
    using LaneRacers.PlayerSaveData.SaveData;
    using LaneRacers.Sheets;
    using LaneRacers.Store;
    using LaneRacers.UI;
    using LaneRacers.UI.Windows.ConfirmPurchase;
    using LaneRacers.UI.Windows.UpsellPurchasePopup;
    using LaneRacers.Utility;
    using Localizations;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.Purchasing;
    using UnityEngine.UI;

    public class ShopService : MonoBehaviour, IStoreListener
    {
        [Inject] private BasePlayerDataService playerDataService = default;
        [Inject] private IWindowService windowService = default;
        [Inject] private IEventTracker globalDispatcher = default;
        [Inject] private RewardService rewardService = default;
        [Inject] private ITweakPanelService tweakService = default;
        /// <summary>
        /// When set, InitializeDeviceStore switches Unity's fake store UI to StandardUser mode
        /// before building the store.
        /// </summary>
        [SerializeField] private bool useFakeStore = default;

        /// <summary>
        /// Loot tables for the three daily deal slots. Each entry gives a ShopDailyDealsSheet key
        /// and its weight; skinsSheet and trailsSheet take turns in the third slot.
        /// </summary>
        [SerializeField] private ShopLootTableSheet carCardsSheet = default;
        [SerializeField] private ShopLootTableSheet customizationItemsSheet = default;
        [SerializeField] private ShopLootTableSheet skinsSheet = default;
        [SerializeField] private ShopLootTableSheet trailsSheet = default;

        private bool deviceStoreInitialized = false;
        private IStoreController storeController;
        private IExtensionProvider storeExtensionProvider;
        /// <summary>
        /// The callback for the one pending real-money purchase. PurchaseWithMoney overwrites it,
        /// and ProcessPurchase clears it after invoking it.
        /// </summary>
        private Action<bool> onPurchaseProcessedCallback;
        private bool isRestoringPurchases = false;
        private int restorePurchaseCount = 0;
        private List<SpecialDealShopItem> specialDealShopDatas = new List<SpecialDealShopItem>();
        private List<DailyDealsShopItem> dailyDealsShopDatas = new List<DailyDealsShopItem>();
        private List<HardCurrencyShopItem> hardCurrencyShopDatas = new List<HardCurrencyShopItem>();
        private List<SoftCurrencyShopItem> softCurrencyShopDatas = new List<SoftCurrencyShopItem>();
        private List<MiscellaneousShopItem> miscellaneousShopItems = new List<MiscellaneousShopItem>();
        /// <summary>
        /// Store products keyed by product ID, filled in OnInitialized. PurchaseWithMoney reads
        /// from it, so money purchases need the store to have finished initializing.
        /// </summary>
        private Dictionary<string, Product> products = new Dictionary<string, Product>();
        /// <summary>
        /// The item the player started buying with money. Its value decides whether the store's
        /// ProcessPurchase dispatches the IAP success event; it is reset after success or failure.
        /// </summary>
        private ShopItem currentPurchasingItem = default;

        private ShopData PlayerShopData => playerDataService.PlayerData.ShopData;
        public bool IsInitialized { get; private set; }

        private void Awake()
        {
            // Services must be injected before the deferred initialization below uses them.
            ServiceInjector.InjectInto(this);

            // Initialization runs one frame later, so IsInitialized stays false for at least the
            // first frame.
            Routine.WaitForNumberOfFrames(1, InitializeShopService);
        }

        private void InitializeShopService()
        {
            // Sheet data has to be loaded first, because InitializeDeviceStore collects its
            // products from the lists filled here.
            LoadSheetData();
            InitializeDeviceStore();
            // Loading special and daily deals can mark player data dirty; this saves those
            // changes.
            playerDataService.SaveIfDirty();
            tweakService.RegisterTweakableObject(this);
            IsInitialized = true;
        }

        /// <summary>
        /// Joins special deals, daily deals, hard currency and soft currency items, and keeps only
        /// the ones with a ProductConfig. Miscellaneous items are never included. Store setup and
        /// product-ID lookups both go through this list.
        /// </summary>
        private List<ShopItem> GetShopDatasWithStoreItem()
        {
            var shopDatas = new List<ShopItem>();
            shopDatas.AddRange(specialDealShopDatas.Cast<ShopItem>());
            shopDatas.AddRange(dailyDealsShopDatas.Cast<ShopItem>());
            shopDatas.AddRange(hardCurrencyShopDatas.Cast<ShopItem>());
            shopDatas.AddRange(softCurrencyShopDatas.Cast<ShopItem>());
            return shopDatas.Where(x => x.ProductConfig != default(ProductConfig)).ToList();
        }

        private void InitializeDeviceStore()
        {
            // After a successful initialization, repeat calls do nothing. A failed initialization
            // leaves the flag false.
            if (deviceStoreInitialized)
            {
                return;
            }

            var module = StandardPurchasingModule.Instance();
            if (useFakeStore)
            {
                module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
            }

            var builder = ConfigurationBuilder.Instance(module);
            List<ShopItem> shopDatas = GetShopDatasWithStoreItem();

            for (int i = 0; i < shopDatas.Count; i++)
            {
                ShopItem shopItem = shopDatas[i];
                ProductConfig productConfig = shopItem.ProductConfig;
                builder.AddProduct(productConfig.ProductID, productConfig.ProductType);

                if (Application.isMobilePlatform)
                {
                    Debug.LogFormat("[ShopService] Adding new product to product builder ({0}, {1})", productConfig.ProductID, productConfig.ProductType);
                }
            }

            // Initialization is asynchronous. The result arrives in OnInitialized or in
            // OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            storeController = controller;
            storeExtensionProvider = extensions;

            var shopItems = GetShopDatasWithStoreItem();

            for (int i = 0; i < shopItems.Count; i++)
            {
                ShopItem shopItem = shopItems[i];
                ProductConfig config = shopItem.ProductConfig;
                // Each product is matched by ID. Dictionary.Add throws if two shop items share a
                // product ID.
                Product product = storeController.products.WithID(config.ProductID);
                config.Setup(product);
                products.Add(config.ProductID, product);
            }

            // Set only after all products are mapped. RestorePurchases relies on this flag.
            deviceStoreInitialized = true;

            globalDispatcher.Dispatch(this, new OnShopInitializedEvent());
        }

        void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("Billing failed to initialize!");
            // Reasons other than these three get only the generic log line above.
            switch (error)
            {
                case InitializationFailureReason.AppNotKnown:
                    Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                    break;
                case InitializationFailureReason.PurchasingUnavailable:
                    Debug.Log("Billing disabled!");
                    break;
                case InitializationFailureReason.NoProductsAvailable:
                    Debug.Log("No products available for purchase!");
                    break;
            }

            // Listeners are notified whatever the failure reason.
            globalDispatcher.Dispatch(this, new OnShopInitializationFailedEvent(error));
        }

        /// <summary>
        /// Reports 0 straight away if the store isn't initialized or the platform is not an iPhone
        /// or macOS player. Otherwise it counts the transactions that the store re-delivers during
        /// the Apple restore.
        /// </summary>
        public void RestorePurchases(Action<int> resultCallback)
        {
            if (!deviceStoreInitialized)
            {
                resultCallback.Invoke(0);
                return;
            }

            if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.OSXPlayer)
            {
                resultCallback.Invoke(0);
                return;
            }

            var apple = storeExtensionProvider.GetExtension<IAppleExtensions>();

            isRestoringPurchases = true;
            restorePurchaseCount = 0;
            // While isRestoringPurchases is true, each ProcessPurchase callback increments
            // restorePurchaseCount. On completion the flag is cleared and the count is reported;
            // the bool result is not used.
            apple.RestoreTransactions((bool result) =>
            {
                Debug.LogFormat("[ShopService] Restored {0} purchases", restorePurchaseCount);

                isRestoringPurchases = false;

                resultCallback.Invoke(restorePurchaseCount);
            });
        }

        /// <summary>
        /// Stores the callback and the item so the asynchronous store callback can find them. The
        /// product ID must already be in products.
        /// </summary>
        private void PurchaseWithMoney(ShopItem shopItem, Action<bool> onPurchaseProcessed)
        {
            onPurchaseProcessedCallback = onPurchaseProcessed;
            currentPurchasingItem = shopItem;
            var product = products[shopItem.ProductConfig.ProductID];
            storeController.InitiatePurchase(product);
        }

        /// <summary>
        /// Closes the processing window and skips products already recorded as purchased. It
        /// records and saves non-consumables before granting rewards. Every path returns Complete,
        /// so the store treats the transaction as finished.
        /// </summary>
        PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs e)
        {
            windowService.Close(WindowID.ProcessingPurchaseWindow);
            string productId = e.purchasedProduct.definition.id;

            // A product ID recorded through SetProductPurchased is not granted a second time.
            if (IsProductPurchased(productId))
            {
                Debug.LogFormat("[ShopService] Product already owned: {0}", productId);

                return PurchaseProcessingResult.Complete;
            }

            if (e.purchasedProduct.definition.type == ProductType.NonConsumable)
            {
                playerDataService.PlayerData.SetProductPurchased(productId);
                playerDataService.SetDirty();
                playerDataService.SaveIfDirty();
            }

            // Null when no listed shop item has this product ID.
            ShopItem shopItem = GetShopDatasWithStoreItem().FirstOrDefault(x => x.ProductConfig != default(ProductConfig) && x.ProductConfig.ProductID == productId);

            // Restored transactions grant their rewards and are counted for RestorePurchases.
            if (isRestoringPurchases)
            {
                ProcessPurchase(shopItem, onPurchaseProcessedCallback);
                restorePurchaseCount++;
            }
            else
            {
                // No money purchase started through PurchaseWithMoney is pending, so rewards are
                // granted without the IAP success event.
                if (currentPurchasingItem == null)
                {
                    ProcessPurchase(shopItem, onPurchaseProcessedCallback);
                    return PurchaseProcessingResult.Complete;
                }
                else
                {
                    ProcessPurchase(shopItem, onPurchaseProcessedCallback);
                    // The event carries both the item the player chose and the product the store
                    // delivered.
                    globalDispatcher.Dispatch(this, new ShopEvents.OnIAPPurchaseSuccessfullEvent(currentPurchasingItem, e.purchasedProduct));
                    currentPurchasingItem = null;
                }
            }
            return PurchaseProcessingResult.Complete;
        }

        private bool IsProductPurchased(string productId)
        {
            return playerDataService.PlayerData.IsProductPurchased(productId);
        }

        void IStoreListener.OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            windowService.Close(WindowID.ProcessingPurchaseWindow);

            // The item may be null when no listed item has the failed product ID. The failure
            // event is dispatched either way.
            ShopItem shopItem = GetShopDatasWithStoreItem().FirstOrDefault(x => x.ProductConfig != default(ProductConfig) && x.ProductConfig.ProductID == i.definition.id);
            globalDispatcher.Dispatch(this, new OnPurchaseFailedEvent(shopItem, p));

            Debug.LogErrorFormat("[ShopService] {0}", p);
            currentPurchasingItem = null;
        }

        /// <summary>
        /// Casting Price to int truncates it, so a price of 99.7 is checked as 99. Money items
        /// always pass, because payment is left to the store. Any other currency returns false.
        /// </summary>
        public bool CanPurchase(ShopItem shopItem)
        {
            if (shopItem.RequiredCurrency == RequiredCurrency.Hard)
            {
                return playerDataService.PlayerData.HardCurrency.HasAmount((int) shopItem.Price);
            }
            else if (shopItem.RequiredCurrency == RequiredCurrency.Soft)
            {
                return playerDataService.PlayerData.SoftCurrency.HasAmount((int) shopItem.Price);
            }
            else if (shopItem.RequiredCurrency == RequiredCurrency.Money)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// An item the player can't afford opens the upsell popup. When that succeeds, Purchase
        /// runs again, re-checks the balance and reaches the confirm window. An affordable item
        /// goes to the confirm window directly. A declined confirm reports false.
        /// </summary>
        public void Purchase(ShopItem shopItem, Action<bool> onPurchaseProcessed)
        {
            bool canPurchase = CanPurchase(shopItem);
            if (!canPurchase)
            {
                ShowUpsellWindow(shopItem, (bool result) =>
                {
                    if (result)
                    {
                        Purchase(shopItem, onPurchaseProcessed);
                    }
                    else
                    {
                        onPurchaseProcessed?.Invoke(false);
                    }
                });
            }
            else
            {
                ConfirmPurchaseWindow.Open(shopItem, (bool result) =>
                {
                    if (result)
                    {
                        PurchaseInternal(shopItem, onPurchaseProcessed);
                    }
                    else
                    {
                        onPurchaseProcessed?.Invoke(false);
                    }
                });
            }
        }

        /// <summary>
        /// Routes a confirmed purchase by currency. A currency other than these three does nothing
        /// and never invokes the callback.
        /// </summary>
        private void PurchaseInternal(ShopItem shopItem, Action<bool> onPurchaseProcessed)
        {
            if (shopItem.RequiredCurrency == RequiredCurrency.Hard)
            {
                PurchaseWithHardCurrency(shopItem, onPurchaseProcessed);
            }
            else if (shopItem.RequiredCurrency == RequiredCurrency.Money)
            {
                PurchaseWithMoney(shopItem, onPurchaseProcessed);
            }
            else if (shopItem.RequiredCurrency == RequiredCurrency.Soft)
            {
                PurchaseWithSoftCurrency(shopItem, onPurchaseProcessed);
            }
        }

        /// <summary>
        /// The price is rounded here, not truncated as in CanPurchase, so 99.6 becomes 100. The
        /// balance is checked again when the purchase is made, and a shortfall falls back to the
        /// upsell popup.
        /// </summary>
        private void PurchaseWithHardCurrency(ShopItem shopItem, Action<bool> onPurchaseProcessed)
        {
            int price = Mathf.RoundToInt(shopItem.Price);
            if (playerDataService.PlayerData.HardCurrency.HasAmount(price))
            {
                ProcessPurchase(shopItem, onPurchaseProcessed);

                // The price is taken only after ProcessPurchase, so the success callback and event
                // run before the balance drops.
                playerDataService.PlayerData.HardCurrency.RemoveAmount(price);
            }
            else
            {
                ShowUpsellWindow(shopItem, onPurchaseProcessed);
            }
        }

        /// <summary>
        /// Works the same way as PurchaseWithHardCurrency, using the soft currency balance.
        /// </summary>
        private void PurchaseWithSoftCurrency(ShopItem shopItem, Action<bool> onPurchaseProcessed)
        {
            int price = Mathf.RoundToInt(shopItem.Price);
            if (playerDataService.PlayerData.SoftCurrency.HasAmount(price))
            {
                ProcessPurchase(shopItem, onPurchaseProcessed);

                playerDataService.PlayerData.SoftCurrency.RemoveAmount(price);
            }
            else
            {
                ShowUpsellWindow(shopItem, onPurchaseProcessed);
            }
        }

        /// <summary>
        /// Shows the item's rewards with no close callback, reports success, clears the stored
        /// money callback and dispatches OnPurchaseSuccessEvent.
        /// </summary>
        private void ProcessPurchase(ShopItem shopItem, Action<bool> onPurchaseProcessed)
        {
            List<Reward> rewards = shopItem.Rewards;
            var presentRewardWindow = WindowID.PresentRewardWindow.GetWindow<PresentRewardWindow>();
            presentRewardWindow.ShowRewards(rewards, null);

            onPurchaseProcessed?.Invoke(true);

            // Cleared after the invoke, so a later store delivery without a new PurchaseWithMoney
            // passes a null callback.
            onPurchaseProcessedCallback = null;

            globalDispatcher.Dispatch(this, new OnPurchaseSuccessEvent(shopItem));
        }

        /// <summary>
        /// Works out the shortfall as price minus balance, then returns the first currency pack in
        /// sheet order that covers it. Example: price 500 with balance 120 gives a shortfall of
        /// 380; with packs of 100, 400 and 1000 in that order, the 400 pack is chosen. Money items
        /// and packs that are all too small return null.
        /// </summary>
        private BaseCurrencyShopItem GetUpsellData(ShopItem shopItem)
        {
            int price = (int) shopItem.Price;
            if (shopItem.RequiredCurrency == RequiredCurrency.Hard)
            {
                int diff = price - playerDataService.PlayerData.HardCurrency.Amount;
                List<HardCurrencyShopItem> ds = GetHardCurrencyData();
                for (int i = 0; i < ds.Count; i++)
                {
                    HardCurrencyShopItem d = ds[i];
                    if (diff <= d.GetAmount())
                    {
                        return d;
                    }
                }
            }
            else if (shopItem.RequiredCurrency == RequiredCurrency.Soft)
            {
                int diff = price - playerDataService.PlayerData.SoftCurrency.Amount;
                List<SoftCurrencyShopItem> ds = GetSoftCurrencyData();
                for (int i = 0; i < ds.Count; i++)
                {
                    SoftCurrencyShopItem d = ds[i];
                    if (diff <= d.GetAmount())
                    {
                        return d;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Throws when no pack covers the shortfall. If the popup is accepted, the pack goes
        /// through Purchase. Once that purchase succeeds, the pack's rewards are shown, processed
        /// when the window closes, and then success is reported.
        /// </summary>
        private void ShowUpsellWindow(ShopItem shopItem, Action<bool> onPurchaseProcessed)
        {
            BaseCurrencyShopItem upsellItem = GetUpsellData(shopItem);

            if (upsellItem == null)
            {
                throw new Exception("No valid shopdata found for upselling. Check the shop sheet for incorrect configuration.");
            }

            UpsellPurchasePopupWindow.Show(upsellItem, result =>
            {
                if (result)
                {
                    Purchase(upsellItem, purchaseResult =>
                    {
                        if (!purchaseResult)
                        {
                            onPurchaseProcessed(false);
                            return;
                        }

                        // The rewards are fetched by the pack's RewardsKey through rewardService,
                        // not from the pack's Rewards property.
                        List<Reward> rewards = rewardService.GetRewards(upsellItem.RewardsKey);
                        var presentRewardWindow = WindowID.PresentRewardWindow.GetWindow<PresentRewardWindow>();
                        presentRewardWindow.ShowRewards(rewards, () =>
                        {
                            // NOTE: Punching in the rewards after closing the player is officially rewarded window
                            for (int i = 0; i < rewards.Count; i++)
                            {
                                Reward r = rewards[i];
                                r.Process();
                                // Marks data dirty but doesn't save. A later SaveIfDirty persists
                                // the granted rewards.
                                playerDataService.SetDirty();
                            }
                            onPurchaseProcessed(true);
                        });
                    });
                }
            });
        }

        private void LoadSheetData()
        {
            LoadSpecialDeals();
            LoadDailyDeals();
            LoadHardCurrency();
            LoadSoftCurrency();
            LoadMiscellaneous();
        }

        /// <summary>
        /// Reuses the saved deals while any of them is unexpired. Otherwise it rebuilds them from
        /// sheet records whose window contains the current local time. Example: start 10:00 with
        /// RunTime 48 stays active until 10:00 two days later.
        /// </summary>
        private void LoadSpecialDeals()
        {
            specialDealShopDatas.Clear();

            List<SpecialDealShopItem> shopItems = PlayerShopData.SpecialDealShopDatas;

            bool hasActiveDeal = shopItems.Any(x => !x.Expired);
            if (hasActiveDeal)
            {
                // The field now refers to the saved list itself, so later changes to either one
                // show in both.
                specialDealShopDatas = shopItems;
                return;
            }

            var now = DateTime.Now;

            for (int i = 0; i < ShopSpecialDealsSheet.Instance.Count; i++)
            {
                ShopSpecialDealsRecord record = ShopSpecialDealsSheet.Instance[i];

                // Skip until we are at the correct time
                if (now < record.StartDate)
                {
                    continue;
                }

                var end = record.StartDate + TimeSpan.FromHours(record.RunTime);
                if (now > end)
                {
                    continue;
                }

                // Stops once two deals are held. At counts 0 and 1 a deal is added, and at 2 the
                // loop breaks, so at most two deals are kept.
                if (specialDealShopDatas.Count > 1)
                {
                    break;
                }

                specialDealShopDatas.Add(new SpecialDealShopItem(record));
            }

            // Saved even when empty, which replaces the expired deals in player data.
            PlayerShopData.SpecialDealShopDatas = specialDealShopDatas;
            playerDataService.SetDirty();
        }

        private void LoadDailyDeals()
        {
            dailyDealsShopDatas.Clear();

            // A refresh builds new deals and stamps the time. Otherwise the three saved deals are
            // reloaded.
            bool refresh = DailyRefreshNeeded();
            if (refresh)
            {
                LoadNewDailyDeals();
                PlayerShopData.LastDailyRefresh = DateTime.Now;
            }
            else
            {
                LoadExistingDailyDeals();
            }
        }

        /// <summary>
        /// Compares calendar dates, not elapsed hours. A refresh at 23:59 followed by a check at
        /// 00:01 counts as one day and triggers a refresh. A clock set backwards gives a negative
        /// difference and no refresh.
        /// </summary>
        private bool DailyRefreshNeeded()
        {
            DateTime lastRefreshDate = PlayerShopData.LastDailyRefresh.Date;

            return DateTime.Now.Date - lastRefreshDate >= TimeSpan.FromDays(1.0);
        }

        /// <summary>
        /// Restores the three saved slots in the same order that LoadNewDailyDeals uses.
        /// </summary>
        private void LoadExistingDailyDeals()
        {
            dailyDealsShopDatas.Add(PlayerShopData.DailyCarCardItem);
            dailyDealsShopDatas.Add(PlayerShopData.DailyCustomizationItemItem);
            dailyDealsShopDatas.Add(PlayerShopData.DailySkinOrTrailItem);
        }

        /// <summary>
        /// Picks one weighted car card, one customization item and either a skin or a trail. With
        /// WasTrailBefore false a trail is picked and the flag becomes true, so the next refresh
        /// picks a skin.
        /// </summary>
        private void LoadNewDailyDeals()
        {
            ShopDailyDealsRecord carCards = GetWeightedDailyDealsRecord(carCardsSheet);
            var dd1 = new DailyDealsShopItem(carCards);
            PlayerShopData.DailyCarCardItem = dd1;
            dailyDealsShopDatas.Add(dd1);

            ShopDailyDealsRecord customizationItem = GetWeightedDailyDealsRecord(customizationItemsSheet);
            var dd2 = new DailyDealsShopItem(customizationItem);
            PlayerShopData.DailyCustomizationItemItem = dd2;
            dailyDealsShopDatas.Add(dd2);

            if (PlayerShopData.WasTrailBefore)
            {
                ShopDailyDealsRecord skins = GetWeightedDailyDealsRecord(skinsSheet);
                var dd3 = new DailyDealsShopItem(skins);
                PlayerShopData.DailySkinOrTrailItem = dd3;
                dailyDealsShopDatas.Add(dd3);
            }
            else
            {
                ShopDailyDealsRecord trails = GetWeightedDailyDealsRecord(trailsSheet);
                var dd3 = new DailyDealsShopItem(trails);
                PlayerShopData.DailySkinOrTrailItem = dd3;
                dailyDealsShopDatas.Add(dd3);
            }
            PlayerShopData.WasTrailBefore = !PlayerShopData.WasTrailBefore;
            playerDataService.SetDirty();
        }

        /// <summary>
        /// Builds a weighted list from the loot table keys and picks one at random. Each picked key
        /// must exist in ShopDailyDealsSheet.
        /// </summary>
        private ShopDailyDealsRecord GetWeightedDailyDealsRecord(ShopLootTableSheet sheet)
        {
            var keys = new WeightedList<string>();
            for (int i = 0; i < sheet.Count; i++)
            {
                ShopLootTableRecord record = sheet[i];
                keys.Add(record.Key, record.Weight);
            }

            string key = keys.SelectRandom();
            return ShopDailyDealsSheet.Instance[key];
        }

        /// <summary>
        /// Items are kept in sheet order. GetUpsellData relies on that order to choose a pack.
        /// </summary>
        private void LoadHardCurrency()
        {
            hardCurrencyShopDatas.Clear();
            for (int i = 0; i < ShopHardCurrencySheet.Instance.Count; i++)
            {
                ShopHardCurrencyRecord record = ShopHardCurrencySheet.Instance[i];
                var hc = new HardCurrencyShopItem(record);
                hardCurrencyShopDatas.Add(hc);
            }
        }

        private void LoadSoftCurrency()
        {
            softCurrencyShopDatas.Clear();
            for (int i = 0; i < ShopSoftCurrencySheet.Instance.Count; i++)
            {
                ShopSoftCurrencyRecord record = ShopSoftCurrencySheet.Instance[i];
                var sc = new SoftCurrencyShopItem(record);
                softCurrencyShopDatas.Add(sc);
            }
        }

        /// <summary>
        /// Only SpinTokens records become items. They get a default ProductConfig and an empty
        /// rewards key, because SpinTokenShopItem works out its reward itself.
        /// </summary>
        private void LoadMiscellaneous()
        {
            miscellaneousShopItems.Clear();
            for (int i = 0; i < ShopMiscellaneousSheet.Instance.Count; i++)
            {
                ShopMiscellaneousRecord record = ShopMiscellaneousSheet.Instance[i];

                if (record.Type == MiscellaneousType.SpinTokens)
                {
                    var spinToken = new SpinTokenShopItem(record.ID, default, string.Empty, record.RequiredCurrency, record.Price);
                    miscellaneousShopItems.Add(spinToken);
                }
            }
        }

        /// <summary>
        /// These return the live lists, which LoadSheetData and LoadDailyDeals clear and refill.
        /// </summary>
        public List<SpecialDealShopItem> GetSpecialDealsData() => specialDealShopDatas;
        public List<DailyDealsShopItem> GetDailyDealsData() => dailyDealsShopDatas;
        public List<HardCurrencyShopItem> GetHardCurrencyData() => hardCurrencyShopDatas;
        public List<SoftCurrencyShopItem> GetSoftCurrencyData() => softCurrencyShopDatas;

        public SpinTokenShopItem GetSpinTokenShopItem()
        {
            // Returns null when no spin token record was loaded.
            return miscellaneousShopItems.FirstOrDefault(x => x is SpinTokenShopItem) as SpinTokenShopItem;
        }

        /// <summary>
        /// Counts down to the next local midnight and drops the seconds. Example: at 21:15:30 the
        /// remaining 2:44:30 is shown as 2 hours and 44 minutes.
        /// </summary>
        public string GetDailyDealsRefreshText()
        {
            DateTime tomorrow = DateTime.Now.Date.AddDays(1);
            TimeSpan timeSpan = tomorrow - DateTime.Now;

            return LocalizationKeys.ShopRefreshCountdown.FormatLocalized(timeSpan.Hours, timeSpan.Minutes);
        }

        /// <summary>
        /// Reloads only once the date has changed. LoadDailyDeals clears the list before refilling
        /// it.
        /// </summary>
        public void RefreshDailyDeals()
        {
            bool refresh = DailyRefreshNeeded();
            if (refresh)
            {
                LoadDailyDeals();
            }
        }

        /// <summary>
        /// A tweak panel action that moves the last refresh two days back. The next LoadDailyDeals
        /// or RefreshDailyDeals call then rebuilds the deals; nothing reloads right away.
        /// </summary>
        [TweakAction]
        private void ForceRefreshDailyDeels()
        {
            DateTime setDate = PlayerShopData.LastDailyRefresh.Date;
            setDate -= TimeSpan.FromDays(2);

            PlayerShopData.LastDailyRefresh = setDate;
        }
    }
}
