using System;
using System.Collections.Specialized;

namespace Seltalio.Common.HTTP
{
    /// <summary>
    /// Immutable response data, read from the network or from the response cache.
    /// </summary>
    public class Response : IResponse
    {
        public Response(HTTPStatus status, NameValueCollection headers, byte[] data, DateTime expires)
        {
            this.status  = status;
            this.headers = headers;
            this.data    = data;
            this.expires = expires;
        }

        public HTTPStatus status { get; private set; }

        public NameValueCollection headers { get; private set; }

        public byte[] data { get; private set; }

        public DateTime expires { get; private set; }
    }
}
