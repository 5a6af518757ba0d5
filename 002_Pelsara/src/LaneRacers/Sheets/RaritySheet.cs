/*
 * Points the rarity record type at its worksheet, defaulting to "Uncommon", and marks it
 * transposed; it has no Instance or lookup.
 */
using System;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
	[CreateAssetMenu(menuName = "Sheets/RaritySheet", fileName = "RaritySheet")]
	public class RaritySheet : Sheet<RarityRecord>
	{
		[SerializeField]
		private bool overrideWorksheetName;
		[SerializeField]
		[HideIf("overrideWorksheetName", false)]
		private string worksheetName;
		
		public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/RARITY_SPREADSHEET_ID/"; } }
		public override string WorksheetName { get { return this.overrideWorksheetName ? this.worksheetName : "Uncommon"; } }
		/// <summary>
		/// This is the only sheet in this set that returns true; the rest return false.
		/// </summary>
		public override bool IsTransposed { get { return true; } }
	}
}
