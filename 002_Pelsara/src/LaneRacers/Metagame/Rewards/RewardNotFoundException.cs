/*
 * Exception type for a reward that could not be found, with an optional message.
 */
using System;

namespace Pelsara.LaneRacers.Metagame.Rewards
{
    public class RewardNotFoundException : Exception
    {
        public RewardNotFoundException()
        {
        }

        public RewardNotFoundException(string message) : base(message)
        {
        }
    }
}
