/*
 * Shows one clothing slot's items for the selected character in a collectable grid and applies a
 * clicked item to the racing character. On initialization it injects services, builds the title
 * and the container, subscribes to the container's clicks and marks the outfit's current item as
 * selected. Each show rebuilds the item list from the player's clothing collection and listens for
 * save events, which refresh the selection until hide releases the listener. A click on an
 * unlocked item changes the live outfit, marks player data dirty, reports the change and plays the
 * slot's customization animation.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.UserInterface;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.PlayerSaveData;
using Pelsara.LaneRacers.Tutorials;
using Pelsara.LaneRacers.UI.Events;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Pelsara.Framework.Enums;
using Pelsara.Localizations;

namespace Pelsara.LaneRacers.UI
{
    public class CharacterClothingView : MonoBehaviour, IOnWindowShow, IOnWindowInitialized, IOnWindowHide
    {
        [Inject]
        private TutorialService tutorialService;

        [Inject]
        private IEventTracker dispatcher;

        [Inject]
        private RaceController raceController;

        [Inject]
        private BasePlayerDataService playerDataService;

        [SerializeField]
        private UiCollectablesTitle titlePrefab;

        [SerializeField]
        private UiCollectableContainer contentPrefab;

        [SerializeField]
        private CharacterSlot slot;

        [SerializeField]
        private LocalizationKey localizationKey;

        [SerializeField]
        private UiCollectableTutorial uiCollectableTutorial = null;

        /// <summary>
        /// Created in OnWindowInitialized; UpdateSelectedItem, OnWindowShow and clicks all use it,
        /// so initialization has to run first.
        /// </summary>
        private UiCollectableContainer containerInstance;

        public void OnWindowInitialized(Window window)
        {
            // Must run before UpdateSelectedItem, which reads playerDataService.
            ServiceInjector.InjectInto(this);

            var title = Instantiate(titlePrefab, transform);
            title.Text.text = localizationKey.Localized;

            containerInstance = Instantiate(contentPrefab, transform);
            containerInstance.OnClickEvent += OnClothingItemClick;

            UpdateSelectedItem();

            if (uiCollectableTutorial != null)
            {
                uiCollectableTutorial.SetContainer(containerInstance);
            }
        }

        private void UpdateSelectedItem()
        {
            var characterConfig = playerDataService.PlayerData.SelectedCharacter;
            var characterData = playerDataService.PlayerData.CharacterCollection.Get(characterConfig);
            // Selection follows the saved outfit rather than the click, so it is read again after
            // every change and every save.
            containerInstance.SetSelected(characterData.CharacterOutfit.GetForSlotMask(slot));
        }

        private Dictionary<ICollectableConfig, Collectable> GetCharacterParts()
        {
            var characterParts = new Dictionary<ICollectableConfig, Collectable>();
            var bodyType = playerDataService.PlayerData.SelectedCharacter.BodyType;

            for(int i = 0; i < Enum<CustomizationItem>.Values.Count; ++i)
            {
                var item = Enum<CustomizationItem>.Values[i];
                if (item.HasForBodyType(bodyType) == false)
                {
                    continue;
                }

                // && binds tighter than ||, so an item matches when its slots equal this view's
                // slot exactly, or, only in the Torso view, when it shares any slot bit with
                // Torso.
                if (item.Slots == slot || (item.Slots & slot) != 0 && slot == CharacterSlot.Torso)
                {
                    var collectable = playerDataService.PlayerData.CharacterClothingCollection.Get(item);
                    characterParts.Add(item, collectable);
                }
            }

            return characterParts;
        }

        public void OnWindowShow()
        {
            containerInstance.UpdateView(GetCharacterParts());

            // Registered on every show; OnWindowHide releases it with ReleaseAll(this).
            dispatcher.Listen<PlayerDataSavedEvent>(OnPlayerDataSaved);
        }

        public void OnWindowHide()
        {
            dispatcher.ReleaseAll(this);
        }

        private void OnPlayerDataSaved(PlayerDataSavedEvent data)
        {
            UpdateSelectedItem();
        }

        private void OnClothingItemClick(ICollectableConfig config, Collectable collectable)
        {
            // Locked or missing entries are ignored; the cast below expects unlocked entries to be
            // CharacterClothingData.
            if (collectable == null || collectable.State != CollectableState.Unlocked)
            {
                return;
            }

            var clothingData = (CharacterClothingData)collectable;
            raceController.PlayerCharacter.OutfitController.AddCustomizationItem(clothingData.Item);
            playerDataService.SetDirty();

            dispatcher.Dispatch(this, new UserChangedClothingItemEvent(clothingData.Item, slot));

            raceController.PlayerCharacter.AnimationController.PlayCharacterCustomization(slot);

            UpdateSelectedItem();
        }
    }
}
