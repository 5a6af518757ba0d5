/*
 * Builds a "UI" prefab from JSON text in a data folder, instantiates it and drives its
 * WindowManager through Open, Close and the Escape key. Each wait lets the window animations
 * finish before states are checked. The five windows are Menu, Shop and Settings on the main
 * layer, TopBar on its own layer with focus disabled, and Confirm on the popup layer. Menu is the
 * only startup window. The tests assert window states, the history stack and which window has
 * focus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace LaneRacers.Tests
{
    /// <summary>
    /// The WindowManager of a UI prefab with its windows (Window and WidgetAnimationController,
    /// with the game's WindowID and WindowLayer assets: Main, TopBar that history ignores, and Popup
    /// above them), opened by WindowID, with history, focus and the back key.
    /// </summary>
    public class WindowTests : IDisposable
    {
        /// <summary>
        /// Each id is joined to "Enums/" in the JSON to reference an asset and also names the
        /// window's GameObject.
        /// </summary>
        private const string Menu = "c2134c7828b039944bc3804f71b14650";
        private const string Shop = "b7b48d656be4e1444a933a02ec7eedd9";
        private const string Settings = "0c30f919deccd47bca15d9b8f4ab8e90";
        private const string TopBar = "71ff88e587f50f640a0d78d532c585e8";
        private const string Confirm = "57a254dfec3626544a1b71a666c661bd";
        private const string MainLayer = "bb183a4dc24412b4e82a5cccf7dcc400";
        private const string TopBarLayer = "4d2efad022798d8428e27bd53e831b88";
        private const string PopupLayer = "499e4b01e1f85034ba65495e70a81ccb";

        private readonly DataFolder data;
        private readonly WindowManager manager;

        public WindowTests()
        {
            Engine.Reset();
            ServiceLocator.Instance.RemoveAll();
            // The manager's startupWindows lists only Menu, and the five window objects are joined
            // with ", " into the children array.
            data = DataFolder.Game(
                "UI", "{ '$type': 'GameObject', 'name': 'UI', 'components': [ { '$type': 'Pelsara.Framework.UserInterface.WindowManager', 'startupWindows': [ 'Enums/" + Menu + "' ] } ], 'children': [ "
                    + string.Join(", ", WindowObject(Menu, MainLayer), WindowObject(Shop, MainLayer), WindowObject(Settings, MainLayer), WindowObject(TopBar, TopBarLayer, false), WindowObject(Confirm, PopupLayer)) + " ] }");
            // The half-second wait lets the startup window finish showing before any test asserts
            // on it.
            manager = Object.Instantiate(Resources.Load<GameObject>("UI")).GetComponent<WindowManager>();
            Runner.Wait(0.5f);
        }

        public void Dispose()
        {
            // Runs once per test, because xUnit builds a new instance for each test.
            data.Dispose();
        }

        /// <summary>
        /// Writes canHaveFocus as a JSON literal; for example, WindowObject(TopBar, TopBarLayer,
        /// false) yields 'canHaveFocus': false, which bool.ToString's "False" would not.
        /// </summary>
        private static string WindowObject(string id, string layer, bool canHaveFocus = true)
        {
            return "{ '$type': 'GameObject', 'name': '" + id + "', 'components': [ { '$type': 'Pelsara.Framework.UserInterface.Window', 'id': 'Enums/" + id + "', 'layer': 'Enums/" + layer
                + "', 'canHaveFocus': " + (canHaveFocus ? "true" : "false") + " }, { '$type': 'Pelsara.Framework.UserInterface.WidgetAnimationController' } ] }";
        }

        private Window Get(WindowID id)
        {
            return manager.GetWindow<Window>(id);
        }

        private void Open(WindowID id, bool goBackInHistory = false)
        {
            manager.Open(id, goBackInHistory);
            // One second covers the show and hide animations before assertions.
            Runner.Wait(1f);
        }

        private void Back()
        {
            Runner.Key(KeyCode.Escape);
            Runner.Wait(1f);
        }

        [Fact]
        public void OpensWindowsByIdOneALayerAndTheBackKeyReturnsToThePreviousOne()
        {
            Window menu = Get(WindowID.MenuWindow);
            Window shop = Get(WindowID.ShopWindow);
            // At start, Menu is shown and focussed, and Shop's object is inactive.
            Assert.Equal(WindowState.Shown, menu.State);
            Assert.Same(menu, manager.FocussedWindow);
            Assert.False(shop.gameObject.activeSelf);

            Open(WindowID.ShopWindow);
            Assert.True(shop.gameObject.activeSelf);
            // Alpha 1 means the fade-in has completed.
            Assert.Equal(1f, shop.GetComponent<CanvasGroup>().alpha);
            Assert.False(menu.gameObject.activeSelf);
            Assert.Same(shop, manager.FocussedWindow);
            // History is listed oldest first.
            Assert.Equal(new[] { menu, shop }, manager.HistoryStack);

            Back();
            Assert.Equal(WindowState.Shown, menu.State);
            Assert.Equal(WindowState.Hidden, shop.State);
            Assert.False(shop.gameObject.activeSelf);
            Assert.Same(menu, manager.FocussedWindow);
            Assert.Equal(new[] { menu }, manager.HistoryStack);
        }

        [Fact]
        public void HistoryGoesBackToAnEarlierEntryAndLeavesOutIgnoredLayers()
        {
            Open(WindowID.ShopWindow);
            Open(WindowID.SettingsWindow);
            Open(WindowID.TopBarWindow);
            Window menu = Get(WindowID.MenuWindow);
            Window topBar = Get(WindowID.TopBarWindow);
            // TopBar is open but absent from the history.
            Assert.Equal(new[] { menu, Get(WindowID.ShopWindow), Get(WindowID.SettingsWindow) }, manager.HistoryStack);

            // Going back in history to Menu drops Shop and Settings from the stack; TopBar stays
            // open.
            Open(WindowID.MenuWindow, true);
            Assert.Equal(new[] { menu }, manager.HistoryStack);
            // Sorted by layer order so the check does not depend on the order of OpenWindows.
            Assert.Equal(new Window[] { menu, topBar }, manager.OpenWindows.OrderBy(w => w.Layer.Order));
            Assert.False(Get(WindowID.SettingsWindow).gameObject.activeSelf);

            Back();
            // Backing out of the only entry empties the history and hides Menu; focus becomes null
            // because TopBar cannot take focus.
            Assert.Empty(manager.HistoryStack);
            Assert.Equal(WindowState.Hidden, menu.State);
            Assert.Equal(WindowState.Shown, topBar.State);
            Assert.Null(manager.FocussedWindow);
        }

        [Fact]
        public void FocusGoesToTheShownFocusableWindowOnTheHighestLayer()
        {
            List<IWindow> focusChanges = new List<IWindow>();
            manager.OnFocusWindowChangedEvent += (old, now) => focusChanges.Add(now);
            Window menu = Get(WindowID.MenuWindow);
            Window confirm = Get(WindowID.ConfirmPurchaseWindow);

            Open(WindowID.TopBarWindow);
            // Opening the unfocusable TopBar leaves focus on Menu.
            Assert.Same(menu, manager.FocussedWindow);
            Open(WindowID.ConfirmPurchaseWindow);
            Assert.Same(confirm, manager.FocussedWindow);
            // A popup on a higher layer takes focus without hiding Menu.
            Assert.Equal(WindowState.Shown, menu.State);

            Back();
            Assert.Equal(WindowState.Hidden, confirm.State);
            Assert.Equal(WindowState.Shown, menu.State);
            Assert.Same(menu, manager.FocussedWindow);
            // Opening TopBar caused no focus change, so only Confirm and then Menu are recorded.
            Assert.Equal(new IWindow[] { confirm, menu }, focusChanges);

            Open(WindowID.ConfirmPurchaseWindow);
            // Opening Shop hides both Menu and the open Confirm popup, while TopBar stays shown.
            Open(WindowID.ShopWindow);
            Assert.Equal(WindowState.Hidden, confirm.State);
            Assert.Equal(WindowState.Hidden, menu.State);
            Assert.Equal(WindowState.Shown, Get(WindowID.TopBarWindow).State);
            Assert.Same(Get(WindowID.ShopWindow), manager.FocussedWindow);
        }

        [Fact]
        public void AWindowOpenedAgainWhileItHidesIsShown()
        {
            Open(WindowID.SettingsWindow);
            manager.Close(WindowID.SettingsWindow);
            // A single step starts the hide, so the next Open arrives while Settings is still
            // hiding.
            Runner.Step();
            Open(WindowID.SettingsWindow);
            Assert.Equal(WindowState.Shown, Get(WindowID.SettingsWindow).State);
        }
    }
}
