/*
 * ScriptableObject base for daily challenges. Subclasses report their progress text and
 * completion, and attach or detach their listeners when DailyChallengeService enables or disables
 * them.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame.Challenges
{
    public abstract class DailyChallenge : ScriptableObject
    {
        [Inject] private IEventTracker globalDispatcher;
        [SerializeField] private string description;

        public string Description
        {
            get { return description; }
        }

        public abstract string ChallengeProgressText();
        public abstract bool IsComplete();
        public abstract void EnableChallenge();
        public abstract void DisableChallenge();
    }
}
