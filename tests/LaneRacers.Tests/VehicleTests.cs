/*
 * Tests that drive a loaded later-run scene through its windows the way a player would, then check
 * the windows and the player's saved data. The constructor resets the engine and service locator
 * and opens the game's data folder, and Dispose releases that folder. Each test calls Load,
 * passing a change to the player data, and then taps objects by name through Runner, waiting after
 * each tap. The helpers find the tapped window, a collectable card or the upgrade button, and
 * Player reads the current player data back from the service locator after each step.
 */
using System;
using System.Linq;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Enums;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.Gameplay.Trail;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Rewards;
using Pelsara.LaneRacers.Metagame.RewardWheel;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.UI;
using Pelsara.LaneRacers.UI.Widgets;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// The vehicle and character windows of a later run (Resources/Scene/VehicleOverviewWindow,
    /// VehicleSelectWindow, UpgradeVehicleWindow, VehicleVisualsWindow, CharacterCustomizationWindow), reached from the
    /// menu's buttons and left by their back buttons, each listing its collectables in a UiCollectableContainer:
    /// tapping an unlocked one selects it (vehicle, skin, trail, clothing item) and rebuilds the player's vehicle or
    /// outfit, a locked one explains itself in a tooltip; the upgrade window spends the next level's cards and coins; a
    /// race's player vehicle carries the perks of its level (Resources/Perk001Ability ... Perk015Ability).
    /// </summary>
    public class VehicleTests : IDisposable
    {
        /// <summary>
        /// Opened per test instance in the constructor and released in Dispose.
        /// </summary>
        private readonly DataFolder data;
        /// <summary>
        /// Assigned by Load; null until a test calls it.
        /// </summary>
        private GameScene scene;

        public VehicleTests()
        {
            // xUnit builds a new instance for every fact, so this reset keeps engine and service
            // registrations from leaking from one test into the next.
            Engine.Reset();
            ServiceLocator.Instance.RemoveAll();
            data = DataFolder.Game();
        }

        public void Dispose()
        {
            data.Dispose();
        }

        private static PlayerData Player
        {
            // Looked up on every read, so assertions see the data registered by the current Load
            // and changed by taps, never a stale copy.
            get { return ServiceLocator.Instance.GetInstance<BasePlayerDataService>().PlayerData; }
        }

        private void Load(Action<PlayerData> change = null)
        {
            // Tests use the change delegate to set levels, cards, coins and owned items in the
            // player data that the session loads.
            scene = Session.LoadLaterRun(change);
            // Advances two steps so the loaded scene is running before the first tap.
            Runner.Step(2);
        }

        /// <summary>
        /// Taps the active object of that name (or PARENT/NAME) as a player does; the window it opens is shown.
        /// </summary>
        private Window Tap(string name, WindowID opens)
        {
            // Runner.Tap reports whether it hit an object, so a missing or inactive button fails
            // here and not at a later, less clear check.
            Assert.True(Runner.Tap(name));
            // Gives the opened window time to reach Shown before its state is checked.
            Runner.Wait(0.5f);
            Window window = scene.WindowManager.GetWindow<Window>(opens);
            Assert.Equal(WindowState.Shown, window.State);
            return window;
        }

        /// <summary>
        /// The upgrade window as a player opens it: back to the menu, the menu's vehicle button (the overview opens
        /// the vehicle list), then the list's upgrade button.
        /// </summary>
        private Window OpenUpgrade()
        {
            // Tests call this again while the upgrade window is still open, so they first go back
            // to the menu; from the menu they tap straight to the list.
            if (WindowID.MenuWindow.GetWindow().State != WindowState.Shown)
            {
                Tap("BackButton", WindowID.MenuWindow);
            }

            Tap("VehicleButton", WindowID.VehicleSelectWindow);
            // The clickable part is a cloned AdvancedButton under OpenUpgradeButton, so it is
            // addressed by parent and name.
            return Tap("OpenUpgradeButton/AdvancedButton(Clone)", WindowID.UpgradeVehicleWindow);
        }

        /// <summary>
        /// Taps the object (renamed first, so that its name is unique in the scene).
        /// </summary>
        private static void Tap(Component target)
        {
            // Cards and buttons share names across the scene, and the instance ID makes this one
            // the only match for Runner.Tap.
            target.name = target.name + " #" + target.GetInstanceID();
            Assert.True(Runner.Tap(target.name));
            Runner.Wait(0.5f);
        }

        private static UiCollectableItem Item(Window window, string configName)
        {
            // Matching the prefix plus " (" keeps a name such as Camo from also matching a longer
            // config name that begins with it; Single fails if no card or several cards match.
            return window.GetComponentsInChildren<UiCollectableItem>().Single(item => item.CurrentConfig.ToString().StartsWith(configName + " ("));
        }

        private static void TapItem(Window window, string configName)
        {
            Tap(Item(window, configName));
        }

        private static GameObject UpgradeButton(Window upgrade)
        {
            // Includes inactive children so that a hidden button is still found and its activeSelf
            // can be asserted false; Single fails if the button is absent.
            return upgrade.GetComponentsInChildren<Transform>(true).Single(t => t.name == "UpgradeVehicleButton").gameObject;
        }

        private static T Named<T>(string name) where T : EnumItem
        {
            return Enum<T>.Values.Single(item => item.name == name);
        }

        [Fact]
        public void AnUnlockedVehicleTappedInTheListIsSelectedAndItsUpgradeSpendsTheNextLevelsCardsAndCoins()
        {
            // Classic002 gets 7 cards and 150 coins, enough for the level 1 to 2 upgrade.
            Load(player =>
            {
                VehicleData classic2 = player.VehicleCollection.Get(VehicleConfig.Classic002);
                classic2.ForceUnlock();
                classic2.Duplicates.SetAmount(7);
                player.SoftCurrency.SetAmount(150);
            });
            Vehicle before = scene.RaceController.PlayerVehicle;

            Window select = Tap("VehicleButton", WindowID.VehicleSelectWindow);
            // Every vehicle snapshot in the list has been fetched by the time the list is shown.
            Assert.All(select.GetComponentsInChildren<SnapshotImage>(), image => Assert.Equal(SnapshotImage.SnapshotImageState.Fetched, image.State));
            TapItem(select, "Classic002");
            Assert.Same(VehicleConfig.Classic002, Player.CurrentSelectedVehicle);
            // Selecting a vehicle replaces the race's player vehicle with a new instance.
            Assert.NotSame(before, scene.RaceController.PlayerVehicle);

            Window upgrade = Tap("OpenUpgradeButton/AdvancedButton(Clone)", WindowID.UpgradeVehicleWindow);
            Tap(UpgradeButton(upgrade).GetComponentInChildren<Button>());

            VehicleData upgraded = Player.VehicleCollection.Get(VehicleConfig.Classic002);
            // Level 1 to 2 cost 5 of the 7 cards and 100 of the 150 coins, leaving 2 cards and 50
            // coins.
            Assert.Equal(2, upgraded.VehicleLevel);
            Assert.Equal(2, upgraded.Duplicates.Amount);
            Assert.Equal(50, Player.SoftCurrency.Amount);
        }

        [Fact]
        public void TheUpgradeIsOfferedOnlyWithTheCardsAndCoinsOfTheNextLevelAndLevelsThreeAndSevenGiveTheTrailAndSkin()
        {
            // Classic002 (uncommon): level 2 to 3 asks 10 cards and 200 coins, level 6 to 7 30 cards and 1000 coins.
            Load(player =>
            {
                player.CurrentSelectedVehicle = VehicleConfig.Classic002;
                VehicleData classic2 = player.VehicleCollection.Get(VehicleConfig.Classic002);
                classic2.ForceUnlock();
                classic2.VehicleLevel = 2;
                classic2.Duplicates.SetAmount(9);
                player.SoftCurrency.SetAmount(5000);
            });
            VehicleData vehicle = Player.VehicleCollection.Get(VehicleConfig.Classic002);
            Window upgrade = OpenUpgrade();
            // 9 cards, one short of the 10 needed, so the button stays inactive although coins are
            // plentiful.
            Assert.False(UpgradeButton(upgrade).activeSelf);

            vehicle.Duplicates.SetAmount(10);
            Player.SoftCurrency.SetAmount(199);
            upgrade = OpenUpgrade();
            // Now 10 cards but 199 coins, one short of 200, so the button is still inactive.
            Assert.False(UpgradeButton(upgrade).activeSelf);

            Player.SoftCurrency.SetAmount(1200);
            upgrade = OpenUpgrade();
            Tap(UpgradeButton(upgrade).GetComponentInChildren<Button>());
            Assert.Equal(3, vehicle.VehicleLevel);
            // 1200 minus the 200 for level 3 leaves 1000.
            Assert.Equal(1000, Player.SoftCurrency.Amount);
            // The level 3 reward trail is unlocked and put on the vehicle straight away.
            Assert.Same(VehicleConfig.Classic002.TrailReward, vehicle.SelectedTrail);
            Assert.Equal(CollectableState.Unlocked, Player.VehicleTrailCollection.Get(VehicleConfig.Classic002.TrailReward).State);

            // The level is set directly to 6 so that the next upgrade reaches the level 7 reward
            // without passing through levels 4 to 6.
            vehicle.VehicleLevel = 6;
            vehicle.Duplicates.SetAmount(30);
            upgrade = OpenUpgrade();
            Tap(UpgradeButton(upgrade).GetComponentInChildren<Button>());
            Assert.Equal(7, vehicle.VehicleLevel);
            // The 1000 coins for level 7 use up the remaining 1000 exactly.
            Assert.Equal(0, Player.SoftCurrency.Amount);
            Assert.Same(VehicleConfig.Classic002.SkinReward, vehicle.SelectedSkin);
            Assert.Equal(CollectableState.Unlocked, Player.VehicleSkinCollection.Get(VehicleConfig.Classic002.SkinReward).State);

            vehicle.VehicleLevel = 10;
            vehicle.Duplicates.SetAmount(100);
            Player.SoftCurrency.SetAmount(10000);
            upgrade = OpenUpgrade();
            // At level 10 the button stays inactive even with 100 cards and 10000 coins.
            Assert.False(UpgradeButton(upgrade).activeSelf);
        }

        [Fact]
        public void TheLevelFivePerkOfThePlayersVehicleActsInTheRace()
        {
            // Classic001's level 5 perk (Perk002Ability, PerkStartRandomPickup) readies a pickup as the race starts.
            Load(player => player.VehicleCollection.Get(VehicleConfig.Classic001).VehicleLevel = 5);
            // Starts the race so that the perk's start-of-race effect can act.
            Session.Race();
            Assert.True(scene.RaceController.PlayerVehicle.AbilityController.IsAnyAbilityReady());
        }

        [Fact]
        public void AVehicleWonOutrightIsUnlockedAtLevelOne()
        {
            Load();
            // Takes the first vehicle in enum order that the player does not own; First fails if
            // every vehicle is already unlocked.
            VehicleConfig won = Enum<VehicleConfig>.Values.First(vehicle => Player.VehicleCollection.Get(vehicle).State == CollectableState.Locked);
            // The reward is built and processed directly through the factory, without any window.
            ServiceLocator.Instance.GetInstance<RewardFactory>().GetReward(RewardTypes.Vehicle, RewardConfig.TutorialVehicleReward, 1, won).Process();
            // The state and the level are compared as one tuple, so a failure shows both values.
            Assert.Equal((CollectableState.Unlocked, 1), (Player.VehicleCollection.Get(won).State, Player.VehicleCollection.Get(won).VehicleLevel));
        }

        [Fact]
        public void UnlockedSkinsTrailsAndClothesAreWornWhenTappedAndLockedOnesAndVehiclesAreNot()
        {
            Load(player =>
            {
                // AddItem with ForceUnlock gives the player each of these items as owned.
                player.VehicleSkinCollection.AddItem(Named<VehicleSkin>("GreenSkin")).ForceUnlock();
                player.VehicleTrailCollection.AddItem(Named<TrailConfig>("Rainbow")).ForceUnlock();
                player.CharacterClothingCollection.AddItem(Named<CustomizationItem>("HatArmy")).ForceUnlock();
            });
            VehicleData vehicle = Player.VehicleCollection.Get(Player.CurrentSelectedVehicle);

            Window select = Tap("VehicleButton", WindowID.VehicleSelectWindow);
            TapItem(select, "Classic003");
            // Classic003 is locked, so the selection stays on Classic001 and a tooltip explains
            // the lock.
            Assert.Same(VehicleConfig.Classic001, Player.CurrentSelectedVehicle);
            Assert.Equal(WindowState.Shown, WindowID.TooltipPopupWindow.GetWindow().State);
            Tap("VehicleSelectBackButton/AdvancedButton(Clone)", WindowID.MenuWindow);
            // Leaving the list by its back button also hides the overview window.
            Assert.Equal(WindowState.Hidden, WindowID.VehicleOverviewWindow.GetWindow().State);

            Tap("VehicleButton", WindowID.VehicleSelectWindow);
            Window visuals = Tap("VehicleVisualsButton", WindowID.VehicleVisualsWindow);
            TapItem(visuals, "Camo");
            // Camo is not owned, so tapping it leaves the vehicle's skin unchanged.
            Assert.NotSame(Named<VehicleSkin>("Camo"), vehicle.SelectedSkin);
            TapItem(visuals, "GreenSkin");
            Assert.Same(Named<VehicleSkin>("GreenSkin"), vehicle.SelectedSkin);
            // The badge is fetched before the tap so that the same object can be checked
            // afterwards.
            GameObject newBadge = Item(visuals, "Rainbow").transform.Find("New").gameObject;
            Assert.True(newBadge.activeSelf);
            TapItem(visuals, "Rainbow");
            Assert.Same(Named<TrailConfig>("Rainbow"), vehicle.SelectedTrail);
            Assert.False(newBadge.activeSelf, "a tap on a new card hides its badge");

            Tap("BackButton", WindowID.MenuWindow);
            Window clothes = Tap("CharacterButton", WindowID.CharacterCustomizationWindow);
            CharacterOutfit outfit = Player.CharacterCollection.Get(Player.SelectedCharacter).CharacterOutfit;
            TapItem(clothes, "HatBear");
            // HatBear is not owned, so the head slot keeps its item.
            Assert.NotSame(Named<CustomizationItem>("HatBear"), outfit.GetForSlotMask(CharacterSlot.Head));
            TapItem(clothes, "HatArmy");
            Assert.Same(Named<CustomizationItem>("HatArmy"), outfit.GetForSlotMask(CharacterSlot.Head));
            // Returns to the menu, which the helper asserts is shown.
            Tap("BackButton", WindowID.MenuWindow);
        }
    }
}
