/*
 * Builds Character instances from CharacterData. The player's character comes from the saved
 * selection with name and locale from the account, and a random one gets a random config and
 * outfit. Both go through CreateCharacter, which instantiates the config's base character,
 * initializes it, then hands the outfit to its outfit controller. Only the player character gets
 * an AudioListener child.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.PlayerSaveData;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Characters
{
    public class CharacterFactory : MonoBehaviour
    {
        [SerializeField] public CharacterConfigs CharacterConfigs;

        /// <summary>
        /// Filled in Awake; GetPlayerCharacter depends on it, so calling that before Awake fails on
        /// a null reference.
        /// </summary>
        [Inject] private BasePlayerDataService playerDataService;

        private void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        public Character GetPlayerCharacter()
        {
            CharacterConfig characterConfig = playerDataService.PlayerData.SelectedCharacter;
            CharacterData characterData = playerDataService.PlayerData.CharacterCollection.Get(characterConfig);
            // Name and locale come from the account, overwriting whatever the stored character
            // data held.
            characterData.Name = playerDataService.PlayerData.UserName;
            characterData.Locale = playerDataService.PlayerData.UserLocale;
            Character createdCharacter = CreateCharacter(characterData);

            AddAudioListener(createdCharacter.gameObject);

            return createdCharacter;
        }

        private void AddAudioListener(GameObject characterObject)
        {
            GameObject audioListenerObj = new GameObject("AudioListenerController");
            audioListenerObj.transform.parent = characterObject.transform;
            audioListenerObj.transform.ResetLocal();
            // The listener sits 5 units along the character's local z axis and moves with it.
            audioListenerObj.transform.localPosition = new Vector3(0, 0, 5);
            audioListenerObj.AddComponent<AudioListener>();
        }

        public Character GetRandomCharacter()
        {
            CharacterConfig config = CharacterConfigs.GetRandomCharacter();
            CharacterData characterData = new CharacterData();
            characterData.CharacterId = config;
            characterData.CharacterOutfit = GetRandomOutfit(config.BodyType);

            return CreateCharacter(characterData);
        }

        /// <summary>
        /// Picks one item each for Head, Legs and Torso. Each slot needs at least one exact-slot
        /// item for the body type, because on an empty list Random.Range(0, 0) returns 0 and the
        /// index throws.
        /// </summary>
        public CharacterOutfit GetRandomOutfit(Graphics.Character.BodyType bodyType)
        {
            CharacterOutfit characterOutfit = new CharacterOutfit();
            List<CustomizationItem> customizationItems = CustomizationItems.GetItemsForSlot(CharacterSlot.Head, bodyType);
            characterOutfit.Items.Add(customizationItems[Random.Range(0, customizationItems.Count)]);

            customizationItems = CustomizationItems.GetItemsForSlot(CharacterSlot.Legs, bodyType);
            characterOutfit.Items.Add(customizationItems[Random.Range(0, customizationItems.Count)]);

            customizationItems = CustomizationItems.GetItemsForSlot(CharacterSlot.Torso, bodyType);
            characterOutfit.Items.Add(customizationItems[Random.Range(0, customizationItems.Count)]);
            return characterOutfit;
        }

        public Character CreateCharacter(CharacterData characterData)
        {
            CharacterConfig config = characterData.CharacterId;
            // The outfit controller reads the character's config body type for every part, so the
            // character is initialized before the outfit.
            Character character = config.InstantiateBaseCharacter();
            character.Initialize(config, characterData.Name, characterData.Locale);

            CharacterOutfitController outfitController = character.OutfitController;
            outfitController.Initialize(character, characterData.CharacterOutfit);

            return character;
        }
    }
}
