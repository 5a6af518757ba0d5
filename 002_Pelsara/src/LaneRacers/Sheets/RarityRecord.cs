/*
 * Holds one rarity's cost and reward numbers: duplicate costs for vehicles, clothing, skins and
 * trails, a vehicle currency cost, and a customization XP reward.
 */
using System;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
	/// <summary>
	/// There is no ID column, so a row carries no key of its own, and RaritySheet builds no lookup
	/// over these rows.
	/// </summary>
	[Serializable]
	public class RarityRecord 
	{
		[SerializeField, Column(Name = "Vehicle Duplicate Cost")]
		private int vehicleDuplicateCost;
		[SerializeField, Column(Name = "Vehicle Currency Cost")]
		private int vehicleCurrencyCost;
		[SerializeField, Column(Name = "Clothing Duplicate Cost")]
		private int clothingDuplicateCost;
		[SerializeField, Column(Name = "Skin Duplicate Cost")]
		private int skinDuplicateCost;
		[SerializeField, Column(Name = "Trails Duplicate Cost")]
		private int trailsDuplicateCost;
		/// <summary>
		/// All values are ints as read, with no range check.
		/// </summary>
		[SerializeField, Column(Name = "Customization XP Reward")]
		private int customizationXPReward;
		
		public int VehicleDuplicateCost { get { return this.vehicleDuplicateCost; } }
		public int VehicleCurrencyCost { get { return this.vehicleCurrencyCost; } }
		public int ClothingDuplicateCost { get { return this.clothingDuplicateCost; } }
		public int SkinDuplicateCost { get { return this.skinDuplicateCost; } }
		public int TrailsDuplicateCost { get { return this.trailsDuplicateCost; } }
		public int CustomizationXPReward { get { return this.customizationXPReward; } }
	}
}
