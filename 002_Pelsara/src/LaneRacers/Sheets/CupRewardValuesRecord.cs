/*
 * Holds one row of reward values: a string ID paired with an integer Value, exposed through
 * read-only properties.
 */
using UnityEngine;
using System;
using Pelsara.Framework.Sheets;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
	public class CupRewardValuesRecord
    {
        [SerializeField, Column(Name = "ID")] private string iD;

        [SerializeField, Column(Name = "Value")] private int value;

        public string ID { get { return iD; } }
		public int Value { get { return value; } }
    }
}
