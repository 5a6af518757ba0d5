/*
 * Drives the vehicle upgrade screen. It shows ten level views for the currently selected vehicle,
 * places the upgrade button on the view matching the vehicle's current level, and labels the
 * button with the currency cost. The button is visible only when the vehicle is below max level
 * and the player has enough duplicates and soft currency. A click spends both, raises the level,
 * grants player XP by rarity, and unlocks and equips any skin or trail reward for the new level;
 * it then marks save data dirty and asks the race controller to add the player vehicle again.
 * While shown, the window refreshes on each PlayerVehicleInitEvent and requests a preview of the
 * next level; hiding it withdraws the preview and releases its listeners.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Trail;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.UI.Events;
using Pelsara.LaneRacers.UI.Widgets;
using UnityEngine;

namespace Pelsara.LaneRacers.UI
{
    public class UpgradeVehicleWindow : MonoBehaviour, IOnWindowShow, IOnWindowHide
    {
        /// <summary>
        /// Dependencies
        /// </summary>
        [Inject] private RaceController raceController;
        [Inject] private IWindowService windowService;
        [Inject] private BasePlayerDataService playerDataService;
        [Inject] private IEventTracker dispatcher;
        [Inject] private TutorialService tutorialService;
        [Inject] private PlayerLevelService playerLevelService;

        /// <summary>
        /// Settings
        /// </summary>
        [SerializeField] private ButtonSubPrefab upgradeButton;
        [SerializeField] private RectTransform content;
        [SerializeField] private VehicleLevelView levelViewPrefab;

        // state
        private VehicleLevelView[] levelViews;

        /// <summary>
        /// Mono Awake
        /// </summary>
        private void Awake()
        {
            // Fills the [Inject] fields; it must run before any handler reads them.
            ServiceInjector.InjectInto(this);
            
            // Subscribed once for the object's lifetime, unlike the event listener, which is added
            // on each show and released on hide.
            this.upgradeButton.Instance.OnClickEvent += OnUpgradeClickEvent;

            InitializeLevelViews();
        }

        /// <summary>
        /// IOnWindowShow
        /// </summary>
        public void OnWindowShow()
        {
            // Registered on every show; the ReleaseAll(this) call in OnWindowHide is what removes
            // it again.
            this.dispatcher.Listen<PlayerVehicleInitEvent>(OnPlayerVehicleInit);
            
            UpdateViews();
        }

        /// <summary>
        /// IOnWindowHide
        /// </summary>
        public void OnWindowHide()
        {
            // Withdraws the next-level preview that UpdateViews requested with
            // ShowUpgradePreviewEvent, before the listeners are released.
            this.dispatcher.Dispatch(this, new HideUpgradePreviewEvent());

            this.dispatcher.ReleaseAll(this);
        }

        /// <summary>
        /// OnUpgradeClickEvent
        /// </summary>
        private void OnUpgradeClickEvent()
        {
            UpgradeSelectedVehicle();
        }

        /// <summary>
        /// OnPlayerVehicleInit
        /// </summary>
        private void OnPlayerVehicleInit(PlayerVehicleInitEvent data)
        {
            UpdateViews();
        }

        /// <summary>
        /// InitializeLevelViews
        /// </summary>
        private void InitializeLevelViews()
        {
            // Fixed at ten slots, which UpdateViews compares by index against VehicleLevel. Slot 0
            // is the serialized levelViewPrefab object itself, not a copy; slots 1 to 9 are clones
            // parented under content.
            this.levelViews = new VehicleLevelView[10];
            this.levelViews[0] = this.levelViewPrefab;

            for (int i = 1; i < this.levelViews.Length; i++)
            {
                this.levelViews[i] = Instantiate(this.levelViewPrefab, this.content);
            }
        }

        /// <summary>
        /// UpdateViews
        /// </summary>
        private void UpdateViews()
        {
            VehicleConfig selectedConfig = this.playerDataService.PlayerData.CurrentSelectedVehicle;
            VehicleData vehicleData = this.playerDataService.PlayerData.VehicleCollection.Get(selectedConfig);

            // hide content to prevent animations
            this.content.gameObject.SetActive(false);

            for (int i = 0; i < this.levelViews.Length; i++)
            {
                this.levelViews[i].UpdateView();

                // Only the view whose index equals the current level gets the button; for example,
                // level 3 moves it under view 3's pivot. A level outside 0 to 9 matches no view,
                // and the button keeps its previous parent.
                if (i == vehicleData.VehicleLevel)
                {
                    // Passing false keeps the button's local transform values under the new
                    // parent, and zeroing localPosition then centers it on the pivot.
                    this.upgradeButton.transform.SetParent(this.levelViews[i].UpgradeButtonPivot, false);
                    this.upgradeButton.transform.localPosition = Vector3.zero;
                }
            }

            // Cost is looked up by rarity for the current level, the same lookup that
            // UpgradeSelectedVehicle charges.
            int upgradeCost = selectedConfig.Rarity.GetVehicleCurrencyCost(vehicleData.VehicleLevel);
            this.upgradeButton.Instance.SetButtonText(upgradeCost.ToString());

            bool canUpgrade = vehicleData.HasEnoughDuplicates();

            bool enoughCurrency = upgradeCost <= this.playerDataService.PlayerData.SoftCurrency.Amount;
            canUpgrade = canUpgrade && enoughCurrency;

            // Shown only when the vehicle is below max level and both duplicates and currency
            // suffice; for example, a cost of 500 with 499 soft currency hides it even with enough
            // duplicates.
            this.upgradeButton.gameObject.SetActive(!vehicleData.IsMaxLevel() && canUpgrade);
            
            // enable content
            this.content.gameObject.SetActive(true);

            if (!vehicleData.IsMaxLevel())
            {
                // Requests a preview of the next level, so level 3 sends
                // ShowUpgradePreviewEvent(4); at max level no preview is sent.
                this.dispatcher.Dispatch(this, new ShowUpgradePreviewEvent(vehicleData.VehicleLevel + 1));
            }
        }

        /// <summary>
        /// UpgradeSelectedVehicle
        /// </summary>
        private void UpgradeSelectedVehicle()
        {
            // Relies on UpdateViews showing the button only when the upgrade is affordable and the
            // vehicle is below max level.
            VehicleConfig selectedConfig = this.playerDataService.PlayerData.CurrentSelectedVehicle;
            VehicleData vehicleData = this.playerDataService.PlayerData.VehicleCollection.Get(selectedConfig);

            // Both costs are read before VehicleLevel changes below, so they are priced at the
            // level being left.
            int currencyCost = selectedConfig.Rarity.GetVehicleCurrencyCost(vehicleData.VehicleLevel); //Currency cost
            int duplicatesToSpend = selectedConfig.GetDuplicateCost(vehicleData); //Duplicate cost
            int nextLevel = vehicleData.VehicleLevel + 1;

            this.playerDataService.PlayerData.SoftCurrency.RemoveAmount(currencyCost);
            vehicleData.Duplicates.RemoveAmount(duplicatesToSpend);

            vehicleData.VehicleLevel = nextLevel;

            int xpReward = 0;
            // The XP row is two below the new level: upgrading from level 2 to 3 reads row 1.
            int xpTableIndex = nextLevel - 2;
            // Only these four rarities set a reward; any other rarity grants 0 XP.
            if (vehicleData.Config.Rarity == Rarity.Uncommon)
            {
                xpReward = VehicleXpRewardsSheet.Instance[xpTableIndex].Uncommon;
            }

            if (vehicleData.Config.Rarity == Rarity.Rare)
            {
                xpReward = VehicleXpRewardsSheet.Instance[xpTableIndex].Rare;
            }

            if (vehicleData.Config.Rarity == Rarity.Epic)
            {
                xpReward = VehicleXpRewardsSheet.Instance[xpTableIndex].Epic;
            }

            if (vehicleData.Config.Rarity == Rarity.Legendary)
            {
                xpReward = VehicleXpRewardsSheet.Instance[xpTableIndex].Legendary;
            }

            this.playerDataService.PlayerData.PlayerXp.AnimatedAddAmount(xpReward, this.upgradeButton.gameObject);

            //Check if skin level reached
            VehicleSkin skinReward = selectedConfig.GetVehicleSkinReward(nextLevel);
            // A skin reward tied to the new level is added to the collection, force-unlocked and
            // equipped on this vehicle.
            if (skinReward != null)
            {
                VehicleSkinData newSkinData = this.playerDataService.PlayerData.VehicleSkinCollection.AddItem(skinReward);
                newSkinData.ForceUnlock();
                vehicleData.SelectedSkin = skinReward;
            }

            //Check if trail level reached
            TrailConfig trailReward = selectedConfig.GetVehicleTrailReward(nextLevel);
            // Trail rewards go through the same add, unlock and equip steps as skins.
            if (trailReward != null)
            {
                VehicleTrailData newTrailData = this.playerDataService.PlayerData.VehicleTrailCollection.AddItem(trailReward);
                newTrailData.ForceUnlock();
                vehicleData.SelectedTrail = trailReward;      
            }
            
            // save
            this.playerDataService.SetDirty();

            // Runs only after the new level, skin and trail are written to player data and marked
            // dirty.
            this.raceController.AddPlayerVehicle();
        }
    }
}
