using System;
using System.Collections.Specialized;

namespace Seltalio.Common.HTTP
{
    /// <summary>
    /// A server's answer to a request, or the cached copy of one.
    /// </summary>
    public interface IResponse
    {
        HTTPStatus status { get; }

        /// <summary>
        /// Header names are matched ignoring case; a header sent several times reads as its values
        /// joined by commas.
        /// </summary>
        NameValueCollection headers { get; }

        byte[] data { get; }

        /// <summary>
        /// UTC time until which the content may be used without asking the server again.
        /// </summary>
        DateTime expires { get; }
    }
}
