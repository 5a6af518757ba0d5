/*
 * Event data holding the completed challenge in a readonly field.
 */
using Pelsara.LaneRacers.Metagame.Challenges;

namespace Pelsara.LaneRacers.Events
{
    public class ChallengeCompletedEvent
    {
        public readonly Challenge Challenge;

        public ChallengeCompletedEvent(Challenge challenge)
        {
            Challenge = challenge;
        }
    }
}
