/*
 * Describes one perk row, keyed by a Perk value, holding two localization keys and three numeric
 * values that PerksSheet exposes per perk.
 */
using System;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.Perks;
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
	public class PerksRecord 
	{
		[SerializeField, Column(Name = "ID")]
		private Perk iD;
		/// <summary>
		/// These columns hold keys, not display text.
		/// </summary>
		[SerializeField, Column(Name = "NAME LOCALIZATION KEY")]
		private string nAMELOCALIZATIONKEY;
		[SerializeField, Column(Name = "DESCRIPTION LOCALIZATION KEY")]
		private string dESCRIPTIONLOCALIZATIONKEY;
		/// <summary>
		/// INT, PERCENT and DURATION are stored as read; no scaling or range check is applied.
		/// </summary>
		[SerializeField, Column(Name = "INT")]
		private int iNT;
		[SerializeField, Column(Name = "PERCENT")]
		private float pERCENT;
		[SerializeField, Column(Name = "DURATION")]
		private float dURATION;
		
		public Perk ID { get { return this.iD; } }
		public string NAMELOCALIZATIONKEY { get { return this.nAMELOCALIZATIONKEY; } }
		public string DESCRIPTIONLOCALIZATIONKEY { get { return this.dESCRIPTIONLOCALIZATIONKEY; } }
		public int INT { get { return this.iNT; } }
		public float PERCENT { get { return this.pERCENT; } }
		public float DURATION { get { return this.dURATION; } }
	}
}
