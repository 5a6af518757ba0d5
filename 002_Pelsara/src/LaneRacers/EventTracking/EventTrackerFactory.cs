/*
 * Creates a new QueuedEventTracker on every request and names it by formatting the pattern with a
 * running count. The count is incremented first, so a pattern of "Tracker{0}" yields "Tracker1",
 * then "Tracker2". DisposeOfInstance does nothing.
 */
using Pelsara.Framework.Core.ServiceLocator;

namespace Pelsara.LaneRacers.EventTracking
{
    public class EventTrackerFactory : IServiceFactory
    {
        private string defaultNamingPattern;
        private int creationCount;

        public EventTrackerFactory(string defaultNamingPattern)
        {
            this.defaultNamingPattern = defaultNamingPattern;
        }

        public object GetInstance(IServiceLocator source)
        {
            IEventTracker tracker = new QueuedEventTracker();

            creationCount++;
		   tracker.Name = string.Format(defaultNamingPattern, creationCount);
            return tracker;
        }

        public void DisposeOfInstance(object instance)
        {
        }
    }
}
