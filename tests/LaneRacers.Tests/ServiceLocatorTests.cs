using System;
using System.Collections.Generic;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Lifecycle;
using UnityEngine;
using Xunit;

namespace LaneRacers.Tests
{
    /// <summary>
    /// The locator's rules as the game uses them, with the event tracker registrations of
    /// StaticServiceReporter.OnRuntimeReportServices.
    /// </summary>
    public class ServiceLocatorTests : IDisposable
    {
        private readonly ServiceLocator locator = ServiceLocator.Instance;

        public ServiceLocatorTests()
        {
            Engine.Reset();
            locator.RemoveAll();
            // The default id shares one tracker. The "new" id gets a fresh one from its factory on
            // each request.
            locator.Register<IEventTracker>(new EventTrackerFactory("Tracker Global {0}")).SetAsSingleton(true);
            locator.Register<IEventTracker>("new", new EventTrackerFactory("Tracker Instance {0}")).SetAsSingleton(false);
        }

        public void Dispose()
        {
            locator.RemoveAll();
        }

        [Fact]
        public void RegistrationIsSharedByDefaultAndFreshPerRequestWhenNotSingleton()
        {
            // Registered without SetAsSingleton, yet shared: singleton is the default.
            locator.Register<QueuedActionService, QueuedActionService>();
            Assert.Same(locator.GetInstance<QueuedActionService>(), locator.GetInstance<QueuedActionService>());

            IEventTracker global = locator.GetInstance<IEventTracker>();
            Assert.Same(global, locator.GetInstance<IEventTracker>());
            Assert.Equal("Tracker Global 1", global.Name);

            IEventTracker first = locator.GetInstance<IEventTracker>("new");
            IEventTracker second = locator.GetInstance<IEventTracker>("new");
            Assert.NotSame(first, second);
            Assert.NotSame(global, first);
            // Each factory numbers its own instances from 1. "new" made two here, so the second is
            // 2, while the global one is 1.
            Assert.Equal("Tracker Instance 2", second.Name);
        }

        [Fact]
        public void InjectIntoFillsPrivateAndBaseClassFieldsByTypeAndId()
        {
            Racer one = new Racer();
            Racer two = new Racer();
            ServiceInjector.InjectInto(one);
            ServiceInjector.InjectInto(two);

            // A private [Inject] field declared in the base class is filled too.
            Assert.Same(locator.GetInstance<IEventTracker>(), one.Global);
            Assert.NotNull(one.Dispatcher);
            Assert.NotSame(one.Global, one.Dispatcher);
            Assert.NotSame(one.Dispatcher, two.Dispatcher);
            // A field whose type is not registered stays null; injection does not throw.
            Assert.Null(one.Missing);
        }

        [Fact]
        public void RemoveDropsOnlyThatIdAndHandsTheInstanceBackToItsFactory()
        {
            RecordingFactory factory = new RecordingFactory();
            locator.Register<IEventTracker>(factory);
            object made = locator.GetInstance<IEventTracker>();

            locator.Remove<IEventTracker>();

            // Remove passes the instance it had made to the factory's DisposeOfInstance.
            Assert.Equal(new[] { made }, factory.disposed);
            Assert.Null(locator.GetInstance<IEventTracker>());
            // With false, a missing registration throws instead of giving null.
            Assert.Throws<InvalidOperationException>(() => locator.GetInstance<IEventTracker>(false));
            // Registrations under other ids are kept.
            Assert.NotNull(locator.GetInstance<IEventTracker>("new"));
        }

        [Fact]
        public void WaitForInstanceRunsOnceALaterRegistrationIsReady()
        {
            SlowService service = new SlowService();
            SlowService received = null;
            // Asked for before any instance is registered.
            new ServiceReference<SlowService>().WaitForInstance(instance => received = instance);

            locator.RegisterInstance(service);
            Runner.Step();
            // Registered but not ready, so the callback waits; readiness is checked again on later
            // frames.
            Assert.Null(received);

            service.IsServiceReady = true;
            Runner.Step();
            Assert.Same(service, received);
        }

        [Fact]
        public void EventDispatchedFromAHandlerIsDeliveredAfterTheCurrentOne()
        {
            IEventTracker tracker = locator.GetInstance<IEventTracker>("new");
            List<string> seen = new List<string>();
            tracker.Listen<int>(n =>
            {
                seen.Add("first " + n);
                // Dispatched from inside a handler, "inner" is queued until every handler of the
                // current event has run.
                tracker.Dispatch(this, "inner");
            });
            tracker.Listen<int>(n => seen.Add("second " + n));
            tracker.Listen<string>(s => seen.Add(s));

            tracker.Dispatch(this, 1);

            Assert.Equal(new[] { "first 1", "second 1", "inner" }, seen);
        }

        // The [Inject] fields are set by reflection only.
#pragma warning disable CS0649
        private class RacerBase
        {
            [Inject] private IEventTracker global;

            public IEventTracker Global
            {
                get { return global; }
            }
        }

        private class Racer : RacerBase
        {
            [Inject("new")] private IEventTracker dispatcher;
            [Inject] private SlowService missing;

            public IEventTracker Dispatcher
            {
                get { return dispatcher; }
            }

            public SlowService Missing
            {
                get { return missing; }
            }
        }

#pragma warning restore CS0649

        private class SlowService : IAsyncService
        {
            public bool IsServiceReady { get; set; }
        }

        private class RecordingFactory : IServiceFactory
        {
            public readonly List<object> disposed = new List<object>();

            public object GetInstance(IServiceLocator source)
            {
                // A new tracker on every call; as a default-id registration it is asked only once
                // and then shared.
                return new QueuedEventTracker();
            }

            public void DisposeOfInstance(object instance)
            {
                disposed.Add(instance);
            }
        }
    }
}
