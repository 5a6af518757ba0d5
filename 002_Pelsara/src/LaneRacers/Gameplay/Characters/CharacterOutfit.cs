/*
 * Serializable list of the customization items that make up one outfit, with lookups by slot.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

namespace Pelsara.LaneRacers.Gameplay.Characters
{
    [Serializable]
    public class CharacterOutfit
    {
        public List<CustomizationItem> Items = new List<CustomizationItem>();

        /// <summary>
        /// Shallow copy: a new list holding the same item references, so changing the copy's list
        /// leaves this one intact.
        /// </summary>
        public CharacterOutfit Clone()
        {
            CharacterOutfit newOutfit = new CharacterOutfit();
            newOutfit.Items = Items.ToList();
            return newOutfit;
        }

        /// <summary>
        /// Matches only items whose Slots equal the slot exactly, so an item covering Head and
        /// Torso is not returned for Head. Null entries met before a match are removed in place,
        /// and i-- revisits the shifted index.
        /// </summary>
        public CustomizationItem GetForSlot(CharacterSlot characterSlot)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                CustomizationItem item = Items[i];
                if (item == null)
                {
                    Items.RemoveAt(i);
                    i--;
                    continue;
                }

                if (item.Slots == characterSlot)
                {
                    return item;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Returns the first item sharing any bit with the given slots, so the Head-and-Torso item
        /// is found for Head.
        /// </summary>
        public CustomizationItem GetForSlotMask(CharacterSlot characterSlot)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                CustomizationItem item = Items[i];
                if (item == null)
                {
                    Items.RemoveAt(i);
                    i--;
                    continue;
                }

                if ((item.Slots & characterSlot) != 0)
                {
                    return item;
                }
            }

            return null;
        }
    }
}
