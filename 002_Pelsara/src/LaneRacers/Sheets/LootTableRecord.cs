/*
 * Holds one loot table row: a type string and an integer weight.
 */
using UnityEngine;
using System;
using Pelsara.Framework.Sheets;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
	public class LootTableRecord
    {
        [SerializeField, Column(Name = "type")] private string type;

        [SerializeField, Column(Name = "weight")] private int weight;

        public string Type { get { return type; } }
		public int Weight { get { return weight; } }
    }
}
