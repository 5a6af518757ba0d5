/*
 * Pairs one customization item with its collectable state and takes the duplicate target from the
 * item's GetDuplicateCost.
 */
using UnityEngine;
using Pelsara.LaneRacers.Gameplay.Characters;


namespace Pelsara.LaneRacers.Metagame
{
	public class CharacterClothingData : Collectable
	{
        [SerializeField]
        private CustomizationItem item;

        /// <summary>
        /// Leaves item null, and both duplicate methods below dereference it.
        /// </summary>
        public CharacterClothingData()
        {
           
        }

        public CharacterClothingData(CustomizationItem item)
        {
            this.item = item;
        }

        public CustomizationItem Item
        {
            get { return item; }
        }
        
        /// <summary>
        /// True once the owned duplicates reach the cost: a cost of 5 with 5 owned gives true, and
        /// with 4 owned gives false.
        /// </summary>
        public override bool HasEnoughDuplicates()
        {
            return item.GetDuplicateCost(this) <= Duplicates.Amount;
        }

        public override int GetMaxDuplicates()
        {
            return item.GetDuplicateCost(this);
        }
	}
}
