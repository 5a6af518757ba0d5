using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace Seltalio.Common.HTTP
{
    /// <summary>
    /// Creates HTTP requests and keeps the response cache: GET answers that may be reused are
    /// stored as one file each under the persistent data folder, keyed by URL.
    /// When the environment variable SELTALIO_SERVER holds a base URL (for example
    /// http://127.0.0.1:8080), every request goes to that scheme, host and port instead of the one
    /// it names, keeping its path and query.
    /// </summary>
    public static class WebClient
    {
        public const string SERVER_VARIABLE = "SELTALIO_SERVER";

        [Flags]
        public enum ClearCacheFlags
        {
            /// <summary>Entries past their expiry time.</summary>
            Expired = 1,
            /// <summary>Entries stored longer ago than the given age.</summary>
            Old     = 2
        }

        /// <summary>
        /// Timeout in seconds given to each new request.
        /// </summary>
        public static float timeout = 30f;

        internal static readonly HttpClient http = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        public static Request CreateGet(Uri uri)
        {
            return new Request(HttpMethod.Get, uri);
        }

        public static Request CreatePost(Uri uri)
        {
            return new Request(HttpMethod.Post, uri);
        }

        /// <summary>
        /// Deletes the cache entries that match any of the flags; maxAgeInSeconds is used by Old.
        /// An entry that cannot be read is deleted too.
        /// </summary>
        public static void ClearCache(ClearCacheFlags flags, float maxAgeInSeconds)
        {
            if (!Directory.Exists(cacheFolder))
            {
                return;
            }

            DateTime now = DateTime.UtcNow;

            foreach (string file in Directory.GetFiles(cacheFolder))
            {
                CacheEntry entry = ReadEntry(file);
                if (entry == null
                    || (flags & ClearCacheFlags.Expired) != 0 && entry.expires <= now
                    || (flags & ClearCacheFlags.Old) != 0 && (now - entry.stored).TotalSeconds > maxAgeInSeconds)
                {
                    File.Delete(file);
                }
            }
        }

        internal static Uri Redirect(Uri uri)
        {
            string server = Environment.GetEnvironmentVariable(SERVER_VARIABLE);
            if (string.IsNullOrEmpty(server))
            {
                return uri;
            }

            Uri target = new Uri(server);
            return new UriBuilder(uri) { Scheme = target.Scheme, Host = target.Host, Port = target.Port }.Uri;
        }

        internal static CacheEntry LoadCache(Uri uri)
        {
            string file = CacheFile(uri);
            return File.Exists(file) ? ReadEntry(file) : null;
        }

        internal static void SaveCache(Uri uri, CacheEntry entry)
        {
            Utility.FileUtil.Save(CacheFile(uri), Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(entry)));
        }

        private static string cacheFolder
        {
            get { return Path.Combine(Application.persistentDataPath, "HTTPCache"); }
        }

        private static string CacheFile(Uri uri)
        {
            byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(uri.AbsoluteUri));
            return Path.Combine(cacheFolder, Convert.ToHexString(hash));
        }

        private static CacheEntry ReadEntry(string file)
        {
            try
            {
                return JsonConvert.DeserializeObject<CacheEntry>(File.ReadAllText(file));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A cached response as stored on disk. Times are UTC.
        /// </summary>
        internal class CacheEntry
        {
            public HTTPStatus status;
            public Dictionary<string, string> headers = new Dictionary<string, string>();
            public byte[] data;
            public string etag;
            public DateTime stored;
            public DateTime expires;

            public CacheEntry() { }

            public CacheEntry(IResponse response, string etag, DateTime stored)
            {
                status = response.status;
                foreach (string name in response.headers.AllKeys)
                {
                    headers[name] = response.headers.Get(name);
                }
                data = response.data;
                expires = response.expires;
                this.etag = etag;
                this.stored = stored;
            }

            public Response ToResponse()
            {
                NameValueCollection collection = new NameValueCollection();
                foreach (KeyValuePair<string, string> header in headers)
                {
                    collection.Add(header.Key, header.Value);
                }
                return new Response(status, collection, data, expires);
            }
        }
    }
}
