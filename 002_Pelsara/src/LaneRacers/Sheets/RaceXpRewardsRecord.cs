/*
 * Holds the XP awarded at one level for finishing in each of positions one to four.
 */
using System;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
	public class RaceXpRewardsRecord 
	{
		/// <summary>
		/// Level is the key RaceXpRewardsSheet indexes on.
		/// </summary>
		[SerializeField, Column(Name = "level")]
		private int level;
		/// <summary>
		/// There is one column per position; for example, the header "XP - position 2" maps to
		/// xPPosition2.
		/// </summary>
		[SerializeField, Column(Name = "XP - position 1")]
		private int xPPosition1;
		[SerializeField, Column(Name = "XP - position 2")]
		private int xPPosition2;
		[SerializeField, Column(Name = "XP - position 3")]
		private int xPPosition3;
		[SerializeField, Column(Name = "XP - position 4")]
		private int xPPosition4;
		
		public int Level { get { return this.level; } }
		public int XPPosition1 { get { return this.xPPosition1; } }
		public int XPPosition2 { get { return this.xPPosition2; } }
		public int XPPosition3 { get { return this.xPPosition3; } }
		public int XPPosition4 { get { return this.xPPosition4; } }
	}
}
