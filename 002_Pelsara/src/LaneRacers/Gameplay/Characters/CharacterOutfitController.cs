/*
 * Owns the instantiated visual of each outfit item for one character and keeps the outfit list and
 * those visuals in step. Initialize must run first and builds parts for the given outfit.
 * AddCustomizationItem removes every item overlapping the new one's slots, then refills any empty
 * Hands, Head, Torso or Legs slot from the character's default outfit. Both end by rebuilding the
 * per-slot mask textures in the character's material properties.
 */
using Pelsara.Framework.Core.ServiceLocator;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.LaneRacers.Gameplay.Characters
{
    public class CharacterOutfitController : MonoBehaviour
    {
        private Character character;

        [Inject] private CharacterFactory characterFactory;
        [Inject] private PlayerSaveData.BasePlayerDataService playerDataService;

        /// <summary>
        /// Used to destroy a part when its item is replaced; Add throws on a repeated key, so an
        /// outfit listing the same item twice makes Initialize throw once that part exists.
        /// </summary>
        private Dictionary<CustomizationItem, GameObject> visualsDictionary = new Dictionary<CustomizationItem, GameObject>();

        public CharacterOutfit Outfit { get; private set; }

        public void Initialize(Character character, CharacterOutfit characterOutfit)
        {
            ServiceInjector.InjectInto(this);

            this.character = character;
            // The outfit is kept by reference, not copied, so later additions change the caller's
            // outfit list too.
            this.Outfit = characterOutfit;

            for (int i = 0; i < characterOutfit.Items.Count; i++)
            {
                if (characterOutfit.Items[i] == null)
                {
                    continue;
                }
                InstantiateNewPart(characterOutfit.Items[i]);
            }

            UpdateMaterialProperties();
        }

        public void AddCustomizationItem(CustomizationItem newCustomizationItem)
        {
            List<CustomizationItem> currentItems = this.Outfit.Items;

            // Iterates backwards so RemoveAt skips no entries; an already listed new item overlaps
            // itself and is removed here, so it is never held twice.
            for (int i = currentItems.Count - 1; i >= 0; i--)
            {
                CustomizationItem item = currentItems[i];
                if (item != null && (item.Slots & newCustomizationItem.Slots) != 0)
                {
                    currentItems.RemoveAt(i);
                    // Not every listed item has a visual; items whose part failed to
                    // instantiate were never added to the dictionary.
                    if (visualsDictionary.TryGetValue(item, out GameObject visual))
                    {
                        Destroy(visual);
                    }
                    visualsDictionary.Remove(item);
                }
            }

            currentItems.Add(newCustomizationItem);

            InstantiateNewPart(newCustomizationItem);

            // Union of the slots now covered. Replacing the Torso and Legs items with one
            // Torso|Legs item leaves all four slots set. Adding a Torso-only item later removes
            // that combined item, so Legs drops out and the default Legs item comes back.
            CharacterSlot mask = (CharacterSlot)0;
            for (int i = 0; i < currentItems.Count; i++)
            {
                mask |= currentItems[i] != null ? currentItems[i].Slots : (CharacterSlot)0;
            }

            EnsureItemForSlot(mask, CharacterSlot.Hands);
            EnsureItemForSlot(mask, CharacterSlot.Head);
            EnsureItemForSlot(mask, CharacterSlot.Torso);
            EnsureItemForSlot(mask, CharacterSlot.Legs);

            UpdateMaterialProperties();
        }

        private void EnsureItemForSlot(CharacterSlot mask, CharacterSlot characterSlot)
        {
            if ((mask & characterSlot) == 0)
            {
                // Exact-slot lookup, so a default item spanning several slots is not found here
                // and the slot stays empty.
                CustomizationItem item = character.CharacterConfig.DefaultOutfit.GetForSlot(characterSlot);
                if (item == null)
                {
                    return;
                }

                InstantiateNewPart(item);
                Outfit.Items.Add(item);
            }
        }

        private void InstantiateNewPart(CustomizationItem newCustomizationItem)
        {
            // A missing part for the body type is logged and skipped, which leaves the item listed
            // without a visual.
            ModelPart part = newCustomizationItem.GetForBodyType(character.CharacterConfig.BodyType);
            if (part == null)
            {
                Debug.LogWarning("ModelPart does not exist for " + newCustomizationItem);
                return;
            }

            GameObject newPart = part.GetInstantiatedVisual();
            // Parented without keeping the world pose, then zeroed, so every part shares the
            // character's origin.
            newPart.transform.SetParent(character.GetVisualsTransform(), false);
            newPart.transform.localPosition = Vector3.zero;
            newPart.transform.localRotation = Quaternion.identity;

            SkinnedMeshRenderer renderer = newPart.GetComponentInChildren<SkinnedMeshRenderer>();
            if (renderer == null)
            {
                Debug.LogWarning("ModelPart doesn not have a skinned mesh renderer!");
            }
            else
            {
                // The character's root bone is passed to RemapBones for the first
                // SkinnedMeshRenderer found; a part without one is still tracked.
                renderer.RemapBones(character.GetRootBone());
            }

            visualsDictionary.Add(newCustomizationItem, newPart);
        }

        private void UpdateMaterialProperties()
        {
            Graphics.MaterialProperties properties = character.MaterialProperties;
            properties.ClearProperties();
            for (int i = 0; i < Outfit.Items.Count; i++)
            {
                var item = Outfit.Items[i];
                if (item == null)
                {
                    continue;
                }
                ModelPart part = Outfit.Items[i].GetForBodyType(character.CharacterConfig.BodyType);
                if (part == null)
                {
                    continue;
                }
                if (part.MaskTexture == null)
                {
                    continue;
                }
                // Adds one property per enum value sharing a bit with the item's slots, so a Torso
                // item with a mask texture yields _TorsoMask; a zero-valued member never matches.
                foreach (CharacterSlot slot in Enum.GetValues(typeof(CharacterSlot)))
                {

                    if ((item.Slots & slot) != 0)
                    {
                        var materialProperty = new Graphics.MaterialProperty($"_{slot}Mask", part.MaskTexture);

                        properties.Properties.Add(materialProperty);
                    }
                }
            }

            properties.UpdateProperties();
        }
    }
}
