namespace Seltalio.Common.Backend
{
    /// <summary>
    /// Records named events in sessions and sends them to a logging service.
    /// </summary>
    public interface IEventLogger
    {
        bool isSessionStarted { get; }

        void StartOrResumeSession();

        void StopSession(string reason);

        /// <summary>
        /// stats is serialized to JSON with the event; sendAsync also starts sending.
        /// </summary>
        void LogEvent(string name, object stats, bool sendAsync);
    }
}
