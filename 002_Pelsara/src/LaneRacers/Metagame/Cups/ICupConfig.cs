/*
 * Read-only cup definition: id, name, start and end dates, and its challenges config.
 */
using Pelsara.LaneRacers.Cinematics;
using System;
using Pelsara.LaneRacers.Database.Leagues;

namespace Pelsara.LaneRacers.Metagame.Cups
{
	public interface ICupConfig
	{
		CupID ID { get; }

		string Name { get; }

		DateTime StartDate { get; }

		DateTime EndDate { get; }

		CupChallengesConfig CupConfig { get; }
	}
}
