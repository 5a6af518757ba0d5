using System;
using System.Globalization;
using Seltalio.Common.HTTP;

namespace Seltalio.Common.Backend
{
    /// <summary>
    /// Creates requests to Seltalio's services. After InitWithClientInfo, each request carries the
    /// client's details in the X-Client-Info header, URL-encoded as name=value pairs joined by '&amp;'.
    /// </summary>
    public static class SeltalioWebClient
    {
        public const string CLIENT_INFO_HEADER = "X-Client-Info";

        private static string _clientInfo;

        /// <summary>
        /// deviceTimeZone is the offset from UTC in hours.
        /// </summary>
        public static void InitWithClientInfo(string appId, string appVersion, string platformId, string deviceModel,
                                              string osId, string osVersion, string deviceLanguage, string deviceCountry,
                                              float deviceTimeZone)
        {
            _clientInfo = string.Join("&",
                Pair("appId", appId),
                Pair("appVersion", appVersion),
                Pair("platformId", platformId),
                Pair("deviceModel", deviceModel),
                Pair("osId", osId),
                Pair("osVersion", osVersion),
                Pair("deviceLanguage", deviceLanguage),
                Pair("deviceCountry", deviceCountry),
                Pair("deviceTimeZone", deviceTimeZone.ToString(CultureInfo.InvariantCulture)));
        }

        public static Request CreateGet(Uri uri)
        {
            return WebClient.CreateGet(uri).WithHeader(CLIENT_INFO_HEADER, _clientInfo);
        }

        public static Request CreatePost(Uri uri)
        {
            return WebClient.CreatePost(uri).WithHeader(CLIENT_INFO_HEADER, _clientInfo);
        }

        private static string Pair(string name, string value)
        {
            return name + "=" + Uri.EscapeDataString(value ?? "");
        }
    }
}
