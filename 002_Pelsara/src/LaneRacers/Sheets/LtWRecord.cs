/*
 * Holds one row of the wheel loot table: a RewardConfig, a weight, per-tier amounts for gold,
 * silver and bronze, a pity value and a drop text. Each field is bound to a column and exposed
 * through a read-only property.
 */
using UnityEngine;
using System;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.Metagame.RewardWheel;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
	public class LtWRecord
    {
        /// <summary>
        /// The property keeps the column's upper-case form in its name.
        /// </summary>
        [SerializeField, Column(Name = "LOOT TABLES - WHEELS type")] private RewardConfig lOOTTABLESWHEELSType;

        [SerializeField, Column(Name = "weight")] private int weight;

        /// <summary>
        /// The gold amount sits in the column headed "amounts per type gold"; silver and bronze
        /// have their own columns.
        /// </summary>
        [SerializeField, Column(Name = "amounts per type gold")] private int amountsPerTypeGold;

        [SerializeField, Column(Name = "silver")] private int silver;

        [SerializeField, Column(Name = "bronze")] private int bronze;

        [SerializeField, Column(Name = "pity")] private int pity;

        /// <summary>
        /// The drop column is kept as raw text, not converted to a number.
        /// </summary>
        [SerializeField, Column(Name = "drop %")] private string drop;

        public RewardConfig LOOTTABLESWHEELSType { get { return lOOTTABLESWHEELSType; } }
		public int Weight { get { return weight; } }
		public int AmountsPerTypeGold { get { return amountsPerTypeGold; } }
		public int Silver { get { return silver; } }
		public int Bronze { get { return bronze; } }
		public int Pity { get { return pity; } }
		public string Drop { get { return drop; } }
    }
}
