/*
 * Keeps one clothing entry per customization item, found or created on demand by Get, and seeds a
 * new collection with every character's default outfit items unlocked. GetCustomizationItems then
 * filters the stored entries by body type and by slot, matching either any shared slot flag or the
 * exact slot value.
 */
using System;
using System.Collections.Generic;
using Pelsara.Framework.Enums;
using Pelsara.LaneRacers.Gameplay.Characters;

using Pelsara.LaneRacers.Graphics.Character;

namespace Pelsara.LaneRacers.Metagame
{
    [Serializable]
	public class CharacterClothingCollection : ItemCollection<CharacterClothingData>
    {
		public CharacterClothingCollection()
		{
			// Walks every character config so that each item in each default outfit gets an entry.
			// Get appends an entry for any item not yet stored.
			Enum<CharacterConfig> characterConfigs = Enum<CharacterConfig>.Values;
			{
				for (int i = 0; i < characterConfigs.Count; i++)
				{
					CharacterConfig characterConfig = characterConfigs[i];
					var items = characterConfig.DefaultOutfit.Items;

					for (int j = 0; j < items.Count; j++)
					{
						CharacterClothingData data = Get(items[j]);
						data.State = CollectableState.Unlocked;
						// Cleared so that the unlock set here is not counted as a state change.
						data.HadStateChange = false;
					}
				}
			}
		}

        public CharacterClothingData AddItem(CustomizationItem item)
        {
            CharacterClothingData clothingData = Get(item);

            if (clothingData == null)
            {
                clothingData = AddItem(new CharacterClothingData(item));
            }

            return clothingData;
        }

        public bool Contains(CustomizationItem item)
        {
            return Get(item) != null;
        }

        /// <summary>
        /// Searches linearly, comparing items with ==. On a miss it appends a new entry and returns
        /// it, so the result is not null and each unseen item grows Collection by one.
        /// </summary>
        public CharacterClothingData Get(CustomizationItem item)
        {
            for (int i = 0; i < Collection.Count; i++)
            {
                if (Collection[i].Item == item)
                {
                    return Collection[i];
                }
            }

            CharacterClothingData data = new CharacterClothingData(item);
            Collection.Add(data);
            return data;
        }

        public List<CustomizationItem> GetCustomizationItems(BodyType characterType, CharacterSlot characterSlot, bool exclusive = false)
        {
            List<CustomizationItem> items = new List<CustomizationItem>();

            for (int i = 0; i < Collection.Count; i++)
            {
                CustomizationItem item = Collection[i].Item;

                // Exclusive mode needs Slots to equal characterSlot exactly; otherwise one shared
                // flag bit is enough. Example: Slots 0b0110 with characterSlot 0b0010 passes the
                // non-exclusive test (0b0110 & 0b0010 = 0b0010) but fails the exclusive one. A
                // characterSlot of 0 never matches in non-exclusive mode.
                if (exclusive)
                {
                    if (item.Slots == characterSlot && item.HasForBodyType(characterType))
                    {
                        items.Add(item);
                    }
                }
                else
                {
                    if ((item.Slots & characterSlot) != 0 && item.HasForBodyType(characterType))
                    {
                        items.Add(item);
                    }
                }
            }

            return items;
        }
    }
}
