using System.Collections;

namespace Seltalio.Common.HTTP
{
    /// <summary>
    /// An HTTP request that is sent once, either blocking or from a coroutine.
    /// </summary>
    public interface IRequest
    {
        /// <summary>
        /// Seconds the whole exchange may take; 0 waits without limit.
        /// </summary>
        float timeout { get; set; }

        /// <summary>
        /// True when a response with a 2xx status has arrived.
        /// </summary>
        bool isSuccessful { get; }

        /// <summary>
        /// Null until an answer arrives, and after a transport error or timeout.
        /// </summary>
        IResponse response { get; }

        void Send();

        /// <summary>
        /// Starts sending at once; a coroutine yields the returned enumerator to wait for the
        /// answer.
        /// </summary>
        IEnumerator SendAsync();
    }
}
