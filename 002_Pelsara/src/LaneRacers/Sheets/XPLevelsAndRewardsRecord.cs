/*
 * Binds four integer columns, level, experience points, ActualLevel and CulmulativeExperience, to
 * a serializable record. No sheet class or lookup is declared with it here, so the type only
 * describes the shape of one row.
 */
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
	[System.SerializableAttribute ()]
	public class XPLevelsAndRewardsRecord
	{
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "level")]
		int level;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "experience points")]
		int experiencePoints;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "ActualLevel")]
		int actualLevel;
		[SerializeField]
		[Pelsara.Framework.Sheets.ColumnAttribute (Name = "CulmulativeExperience")]
		int culmulativeExperience;
		public int Level {
			get { return level; }
		}
		public int ExperiencePoints {
			get { return experiencePoints; }
		}
		public int ActualLevel {
			get { return actualLevel; }
		}
		public int CulmulativeExperience {
			get { return culmulativeExperience; }
		}
	}
}
