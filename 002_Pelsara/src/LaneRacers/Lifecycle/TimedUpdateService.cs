using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using UnityEngine;

//This class is used to trigger TimedUpdate and TimedPreUpdate events at a periodic rate
//you can subscribe to the events to take the proper actions.
//Currently callback is triggered to make the update every second.
namespace Pelsara.LaneRacers.Lifecycle
{
    /// <summary>
    /// Raises PreTimedUpdate and then TimedUpdate once at Start and after that roughly every
    /// second, but only while TimedUpdate has subscribers.
    /// </summary>
    public class TimedUpdateService : MonoBehaviour
    {
        const float CountdownPeriodSeconds = 1f;

        [Inject]
        IEventTracker globalDispatcher;

        float countdownPeriod = 0;

        public delegate void TimedPreUpdateHandler(object sender);

        public event TimedUpdateHandler PreTimedUpdate;

        public delegate void TimedUpdateHandler(object sender);

        public event TimedUpdateHandler TimedUpdate;

        void Awake()
        {
            ServiceInjector.InjectInto(this);
        }

        void Start()
        {
            // Fires once at startup, so subscribers added before Start get a first update without
            // waiting a full second.
            TimedUpdates();
        }

        bool AreAnyPreTimedUpdateSubscribers()
        {
            return PreTimedUpdate != null;
        }

        bool AreAnyTimedUpdateSubscribers()
        {
            return TimedUpdate != null;
        }

        void TimedUpdates()
        {
            if (AreAnyPreTimedUpdateSubscribers())
            {
                // Pre subscribers always run before the main update within the same tick.
                PreTimedUpdate(this);
            }

            if (AreAnyTimedUpdateSubscribers())
            {
                TimedUpdate(this);
            }
        }

        void Update()
        {
            // The countdown only advances while TimedUpdate has subscribers; PreTimedUpdate
            // subscribers alone never get periodic ticks.
            if (AreAnyTimedUpdateSubscribers())
            {
                // The check runs before the time is added and uses a strict greater-than, so a
                // tick can come up to one frame after the full second.
                if (countdownPeriod > CountdownPeriodSeconds)
                {
                    countdownPeriod = 0f;
                    TimedUpdates();
                }
                countdownPeriod += Time.deltaTime;
            }
        }

        /// <summary>
        /// A manual trigger leaves the countdown alone, so the next periodic tick can follow soon
        /// after it.
        /// </summary>
        public void TriggerUpdate()
        {
            TimedUpdates();
        }
    }
}
