/*
 * Read-only record for a cup challenge: id, tier, flags, league, reward string and challenge
 * config.
 */
using Pelsara.LaneRacers.Database.Leagues;
using Pelsara.LaneRacers.Metagame.Challenges;

namespace Pelsara.LaneRacers.Metagame.Cups
{
	public interface ICupChallengeConfigRecord
	{
		string ID { get; }

		int Tier { get; }

		int Flags { get; }

		LeagueID LeagueID { get; }

		string Reward { get; }
      
		ChallengeConfig Challenge { get; }
	}
}
