/*
 * Holds one row of the cups table: a CupID, a display name, start and end dates, and a
 * CupChallengesConfig. It implements ICupConfig for code that reads cups through that interface.
 */
using UnityEngine;
using System;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.Metagame.Cups;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
	public class CupsRecord : ICupConfig
    {
        [SerializeField, Column(Name = "ID")] private CupID iD;

        [SerializeField, Column(Name = "Name")] private string name;

        /// <summary>
        /// Dates are stored as DateTimeUnity so they can be serialized. The properties convert them
        /// to DateTime through an implicit conversion.
        /// </summary>
        [SerializeField, Column(Name = "Start Date")] private DateTimeUnity startDate;

        [SerializeField, Column(Name = "End Date")] private DateTimeUnity endDate;

        [SerializeField, Column(Name = "Cup Config")] private CupChallengesConfig cupConfig;

        public CupID ID { get { return iD; } }
		public string Name { get { return name; } }
		public DateTime StartDate { get { return startDate; } }
		public DateTime EndDate { get { return endDate; } }
		public CupChallengesConfig CupConfig { get { return cupConfig; } }
    }
}
