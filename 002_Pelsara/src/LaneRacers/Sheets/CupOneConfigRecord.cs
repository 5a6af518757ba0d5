/*
 * Holds one row of the "Cup One Config" worksheet: a string ID, tier, league, an integer flags
 * value, a reward string and a challenge configuration. It implements ICupChallengeConfigRecord,
 * so other code can read these rows through that interface.
 */
using UnityEngine;
using System;
using Pelsara.Framework.Sheets;
using Pelsara.LaneRacers.Database.Leagues;
using Pelsara.LaneRacers.Metagame.Cups;
using Pelsara.LaneRacers.Metagame;
using Pelsara.LaneRacers.Metagame.Challenges;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
	public class CupOneConfigRecord : ICupChallengeConfigRecord
    {
        [SerializeField, Column(Name = "ID")] private string iD;

        [SerializeField, Column(Name = "Tier")] private int tier;

        /// <summary>
        /// The league and challenge columns use the game's own types, LeagueID and ChallengeConfig,
        /// rather than raw text.
        /// </summary>
        [SerializeField, Column(Name = "LeagueID")] private LeagueID leagueID;

        [SerializeField, Column(Name = "Flags")] private int flags;

        [SerializeField, Column(Name = "Reward")] private string reward;

        [SerializeField, Column(Name = "Challenge")] private ChallengeConfig challenge;

        public string ID { get { return iD; } }
		public int Tier { get { return tier; } }
		public LeagueID LeagueID { get { return leagueID; } }
		public int Flags { get { return flags; } }
		public string Reward { get { return reward; } }
		public ChallengeConfig Challenge { get { return challenge; } }
    }
}
