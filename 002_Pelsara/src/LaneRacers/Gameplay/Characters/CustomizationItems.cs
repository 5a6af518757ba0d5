/*
 * Asset of all customization items. GetItemsForSlot returns a new list of items whose Slots equal
 * the slot exactly and that have a part for the body type, so multi-slot items are left out.
 */
using Pelsara.Framework.Enums;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

namespace Pelsara.LaneRacers.Gameplay.Characters
{
    [CreateAssetMenu(menuName = "Character/CustomizationItems", fileName = "CustomizationItems")]
    public class CustomizationItems : Enum<CustomizationItem>
    {
        public static List<CustomizationItem> GetItemsForSlot(CharacterSlot slot, Graphics.Character.BodyType bodyType)
        {
            return Values.Where(item => item.Slots == slot && item.HasForBodyType(bodyType)).ToList();
        }
    }
}
