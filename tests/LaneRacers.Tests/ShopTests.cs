/*
 * Drives the Game scene's shop through its windows and its service, checking purchases, upsells,
 * refused payments, daily deal refresh and special deal expiry. Each test calls Load, which clears
 * the engine and service locator, writes a data folder that can carry an extra special deals sheet
 * built from the JSON helpers below, and steps two frames so ShopService has read its sheets
 * before anything is asserted. The helpers set the player's currencies before opening the shop
 * window, find a deal's entry through a panel's Items map keyed by the shop item, and tap buttons
 * under a name made unique per instance. Results are read back from currency amounts, the set of
 * open windows and the saved shop data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.PlayerSaveData.SaveData;
using Pelsara.LaneRacers.Shop;
using Pelsara.LaneRacers.UI.Shop;
using Pelsara.LaneRacers.UI.Widgets;
using Start;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// The shop of the Game scene. ShopService reads the shop sheets one frame after it wakes; the shop window
    /// lists the special deals, the daily deals and the currency packs (Resources/Scene/ShopWindow), a purchase goes
    /// through the confirm window, or the upsell window when the player is short, and a real-money pack through the
    /// store stand-in, which answers unpaid unless the test pays (FakeStore.PayNextPurchase).
    /// </summary>
    public class ShopTests : IDisposable
    {
        /// <summary>
        /// Asset paths written into a deal's requiredCurrency field; Hard is SpecialDeal's default,
        /// so a deal costs hard currency unless Soft is passed.
        /// </summary>
        private const string Soft = "Enums/a5692450cd947a54f808668ca58b6b84";
        private const string Hard = "Enums/ba984b95fcc029e4cac78aab13a5de51";

        /// <summary>
        /// Replaced by every Load; a test that loads twice disposes the first folder itself before
        /// the second Load, and Dispose frees the last one.
        /// </summary>
        private DataFolder data;
        private GameScene scene;

        /// <summary>
        /// Relies on every test having called Load, which is what sets data.
        /// </summary>
        public void Dispose()
        {
            data.Dispose();
        }

        private static string SpecialDeals(params string[] rows)
        {
            // With no rows this gives an empty records list, which the last test uses to load a
            // sheet holding no deals.
            return "{ '$type': 'Pelsara.LaneRacers.Sheets.ShopSpecialDealsSheet', 'records': [ " + string.Join(", ", rows) + " ] }";
        }

        private static string SpecialDeal(string id, int price, DateTime start, int hours, string currency = Hard)
        {
            // The "s" format writes the start as yyyy-MM-ddTHH:mm:ss, and runTime counts hours
            // from it; a start a day ago with 48 hours is still running for one more day. The
            // reward is always Shop.Hard50.
            return "{ 'iD': '" + id + "', 'reward': 'Shop.Hard50', 'requiredCurrency': '" + currency + "', 'price': " + price
                + ", 'startDate': { 'value': '" + start.ToString("s") + "' }, 'runTime': " + hours + " }";
        }

        /// <summary>
        /// The scene with the shop windows, a frame after it woke (ShopService has read its sheets). A change to the
        /// save before that frame is what the shop starts from.
        /// </summary>
        private void Load(Action<PlayerData> before = null, params string[] extraData)
        {
            // Cleared first so that no service from an earlier test is found by the locator.
            Engine.Reset();
            ServiceLocator.Instance.RemoveAll();
            // The folder must exist before the scene loads, since the scene reads its sheets and
            // save from it.
            data = DataFolder.Game(extraData);
            scene = GameScene.Load();
            // Runs before any frame, so the change is already in the save when ShopService reads
            // it.
            before?.Invoke(Player);
            // The wake frame and the one after, on which ShopService reads its sheets.
            Runner.Step(2);
        }

        private static PlayerData Player
        {
            // Looked up on each use, so after a reload it is the new scene's player data.
            get { return ServiceLocator.Instance.GetInstance<BasePlayerDataService>().PlayerData; }
        }

        private static ShopService Shop
        {
            get { return ServiceLocator.Instance.GetInstance<ShopService>(); }
        }

        private bool IsOpen(WindowID id)
        {
            // GetWindow returns the window whether or not it is open, so being open is checked
            // against OpenWindows.
            return scene.WindowManager.OpenWindows.Contains(scene.WindowManager.GetWindow(id));
        }

        private void OpenShop(int hard, int soft = 0)
        {
            // Both amounts are set before the window opens, and the one second wait lets it finish
            // showing.
            Player.HardCurrency.SetAmount(hard);
            Player.SoftCurrency.SetAmount(soft);
            scene.WindowManager.Open(WindowID.ShopWindow);
            Runner.Wait(1f);
        }

        private T Panel<T>() where T : Component
        {
            return Window(WindowID.ShopWindow).GetComponentInChildren<T>();
        }

        private Window Window(WindowID id)
        {
            return scene.WindowManager.GetWindow<Window>(id);
        }

        /// <summary>
        /// Taps the object of that name under the parent (renamed first, so that the name is unique in the scene).
        /// </summary>
        private static void Tap(Component parent, string name)
        {
            // Matches the plain name or its renamed form, so an object renamed by an earlier tap
            // is still found.
            GameObject target = parent.GetComponentsInChildren<Transform>().First(t => t.name == name || t.name.StartsWith(name + " #")).gameObject;
            // Runner.Tap looks the name up in the whole scene, where several entries share a
            // button name; the instance ID suffix picks this one, and the assert fails if nothing
            // was hit.
            target.name = name + " #" + target.GetInstanceID();
            Assert.True(Runner.Tap(target.name));
            Runner.Wait(1f);
        }

        private static void TapPurchaseButton(Component parent)
        {
            Tap(parent, parent.GetComponentInChildren<PurchaseButton>().name);
        }

        [Fact]
        public void ADailyDealIsBoughtWithCoinsThroughTheConfirmWindowAndItsCardsAreCollected()
        {
            Load();
            OpenShop(hard: 0, soft: 600);
            // By the time the shop has shown, every coin pack's preview has finished fetching its
            // snapshot.
            Assert.All(Panel<SoftCurrencyItemGUIs>().Items.Values, item => Assert.Equal(SnapshotImage.SnapshotImageState.Fetched, item.GetComponentInChildren<SnapshotImage>().State));
            DailyDealsShopItem deal = Shop.GetDailyDealsData().Single(item => item.Id == "DailyDeal.CustomizationItems");
            CollectableReward cards = (CollectableReward)deal.Rewards.Single();
            int collected = cards.GetCollectedAmount();
            Component entry = Panel<DailyDealsItemGUIs>().Items[deal];

            TapPurchaseButton(entry);
            Assert.True(IsOpen(WindowID.ConfirmPurchaseWindow));
            // Opening the confirm window charges nothing yet.
            Assert.Equal(600, Player.SoftCurrency.Amount);
            Tap(Window(WindowID.ConfirmPurchaseWindow), "ConfirmPurchaseButton");

            // 600 held less 100 left is a price of 500 coins; the deal hands over 5 cards and
            // hides its purchase button once bought.
            Assert.Equal(100, Player.SoftCurrency.Amount);
            Assert.Equal(collected + 5, cards.GetCollectedAmount());
            Assert.True(deal.AlreadyPurchased);
            Assert.False(entry.GetComponentInChildren<PurchaseButton>(true).gameObject.activeSelf);
            Assert.True(IsOpen(WindowID.PresentRewardWindow));

            Tap(Window(WindowID.PresentRewardWindow), "continueButton");
            Tap(Window(WindowID.ShopWindow), "BackButton");
            Assert.True(IsOpen(WindowID.MenuWindow));
        }

        [Fact]
        public void ShortOfTheCurrencyTheUpsellSellsTheFirstPackThatCoversTheGapAndThenTheItem()
        {
            // Hard: 70 asked, 5 held, a gap of 65: the 50 pack is too small, the 150 pack (real money) is offered.
            Load(extraData: new[] { "ShopSpecialDealsSheet", SpecialDeals(SpecialDeal("SpecialDeal.Coins", 2000, DateTime.Now.AddDays(-1), 48, Soft)) });
            OpenShop(hard: 5);
            TapPurchaseButton(Panel<SoftCurrencyItemGUIs>().Items[Shop.GetSoftCurrencyData().Single(item => item.Id == "SoftCurrency.Large")]);
            // Short of hard currency, the tap skips the confirm window and goes straight to the
            // upsell.
            Assert.False(IsOpen(WindowID.ConfirmPurchaseWindow));
            Assert.True(IsOpen(WindowID.UpsellPurchasePopupWindow));

            TapPurchaseButton(Window(WindowID.UpsellPurchasePopupWindow));
            Assert.True(IsOpen(WindowID.ConfirmPurchaseWindow));
            // Only the next purchase is answered as paid.
            FakeStore.PayNextPurchase = true;
            Tap(Window(WindowID.ConfirmPurchaseWindow), "ConfirmPurchaseButton");
            Assert.True(IsOpen(WindowID.PresentRewardWindow));
            Tap(Window(WindowID.PresentRewardWindow), "continueButton");
            // 5 held plus the 150 pack makes 155; the confirm window for the coin pack itself is
            // still waiting.
            Assert.Equal(155, Player.HardCurrency.Amount);

            Assert.True(IsOpen(WindowID.ConfirmPurchaseWindow));
            Tap(Window(WindowID.ConfirmPurchaseWindow), "ConfirmPurchaseButton");
            // 155 less the pack's 70 leaves 85, and its 5000 coins land on a balance of 0.
            Assert.Equal(85, Player.HardCurrency.Amount);
            Assert.Equal(5000, Player.SoftCurrency.Amount);

            // Soft: a 2000 coin deal with 600 coins held is a gap of 1400: the 1500 coin pack (25 hard) is offered.
            Player.SoftCurrency.SetAmount(600);
            TapPurchaseButton(Panel<SpecialDealItemGUIs>().Items[Shop.GetSpecialDealsData().Single()]);
            Assert.True(IsOpen(WindowID.UpsellPurchasePopupWindow));
            // The upsell's button shows the price of the pack it offers, 25 hard.
            Assert.Equal("25", Window(WindowID.UpsellPurchasePopupWindow).GetComponentInChildren<PurchaseButton>().GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
        }

        [Fact]
        public void AnUnpaidRealMoneyPackIsRefusedByTheStoreAndTheShopReportsTheFailure()
        {
            // This 1000 hard deal is left unbought until the direct purchase at the end.
            Load(extraData: new[] { "ShopSpecialDealsSheet", SpecialDeals(SpecialDeal("SpecialDeal.Big", 1000, DateTime.Now.AddDays(-1), 48)) });
            OnPurchaseFailedEvent failure = null;
            // Listening before the purchase so the failure event is caught.
            ServiceLocator.Instance.GetInstance<IEventTracker>().Listen<OnPurchaseFailedEvent>(e => failure = e);
            OpenShop(hard: 0);
            HardCurrencyShopItem small = Shop.GetHardCurrencyData().Single(item => item.Id == "HardCurrency.Small");

            TapPurchaseButton(Panel<HardCurrencyItemGUIs>().Items[small]);
            Tap(Window(WindowID.ConfirmPurchaseWindow), "ConfirmPurchaseButton");

            Assert.NotNull(failure);
            Assert.Same(small, failure.ShopItem);
            Assert.Equal(PurchaseFailureReason.PaymentDeclined, failure.FailureReason);
            Assert.False(IsOpen(WindowID.ProcessingPurchaseWindow));
            Assert.False(IsOpen(WindowID.PresentRewardWindow));
            // A declined payment credits nothing.
            Assert.Equal(0, Player.HardCurrency.Amount);

            // A deal dearer than the largest pack has nothing to upsell: the shop stops with an error about its sheet.
            Exception error = Assert.Throws<Exception>(() => Shop.Purchase(Shop.GetSpecialDealsData().Single(), null));
            Assert.Contains("shop sheet", error.Message);
        }

        [Fact]
        public void DailyDealsStayForTheDayAndAreDrawnAgainTheNextWithSkinsAndTrailsTakingTurns()
        {
            Load();
            List<DailyDealsShopItem> first = Shop.GetDailyDealsData().ToList();
            Assert.Equal(new[] { "DailyDeal.CarCards", "DailyDeal.CustomizationItems", "DailyDeal.Trails" }, first.Select(item => item.Id));

            // A later run the same day reads the day's deals back from the save, with their items, and shows them.
            Func<DailyDealsShopItem, string> describe = item => item.Id + " " + item.Type.name + " " + item.RequiredCurrency.name + " " + item.Price;
            // Compared by content across the restart, since the reloaded deals are new objects.
            List<string> described = first.Select(describe).ToList();
            Runner.Quit();
            // Resets runner and locator but keeps the data folder, so the saved day's deals are
            // read back.
            Session.Restart();
            scene = GameScene.Load();
            Runner.Step(2);
            first = Shop.GetDailyDealsData().ToList();
            Assert.Equal(described, first.Select(describe));
            OpenShop(hard: 0);
            Assert.True(IsOpen(WindowID.ShopWindow));

            // A refresh dated today keeps the same deal objects.
            Player.ShopData.LastDailyRefresh = DateTime.Now.Date;
            Shop.RefreshDailyDeals();
            Assert.Equal(first, Shop.GetDailyDealsData());

            // A refresh dated yesterday draws again: the third slot turns from Trails to Skins,
            // with new objects.
            Player.ShopData.LastDailyRefresh = DateTime.Now.AddDays(-1);
            Shop.RefreshDailyDeals();
            Assert.Equal(new[] { "DailyDeal.CarCards", "DailyDeal.CustomizationItems", "DailyDeal.Skins" }, Shop.GetDailyDealsData().Select(item => item.Id));
            Assert.NotSame(first[0], Shop.GetDailyDealsData()[0]);
            Assert.NotEmpty(Shop.GetDailyDealsData()[0].GetLocalizedTitle());
        }

        [Fact]
        public void SpecialDealsAreTheRunningRowsOfTheSheetAndAnUnexpiredSavedDealIsKept()
        {
            DateTime now = DateTime.Now;
            // Ended started three days ago and ran 24 hours, so it closed two days ago; Coming
            // starts tomorrow; only Running, a day into 48 hours, is live.
            string sheet = SpecialDeals(SpecialDeal("SpecialDeal.Ended", 30, now.AddDays(-3), 24),
                SpecialDeal("SpecialDeal.Running", 40, now.AddDays(-1), 48), SpecialDeal("SpecialDeal.Coming", 50, now.AddDays(1), 24));
            Load(extraData: new[] { "ShopSpecialDealsSheet", sheet });
            Assert.Equal(new[] { "SpecialDeal.Running" }, Shop.GetSpecialDealsData().Select(item => item.Id));
            // The running deal is also written into the save's shop data.
            Assert.Equal(new[] { "SpecialDeal.Running" }, Player.ShopData.SpecialDealShopDatas.Select(item => item.Id));

            ShopData saved = Player.ShopData;
            data.Dispose();
            // Reloads with an empty sheet and the saved shop data put back before the first frame,
            // so the running deal can only come from the save.
            Load(player => player.ShopData = saved, "ShopSpecialDealsSheet", SpecialDeals());
            Assert.Equal(new[] { "SpecialDeal.Running" }, Shop.GetSpecialDealsData().Select(item => item.Id));
        }
    }
}
