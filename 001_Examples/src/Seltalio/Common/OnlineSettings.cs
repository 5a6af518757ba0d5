using System;
using System.Collections;
using System.Text;
using Seltalio.Common.Backend;
using Seltalio.Common.HTTP;
using Seltalio.Common.JsonUtil;
using Seltalio.Common.Utility;
using Newtonsoft.Json;
using UnityEngine;

namespace Seltalio.Common
{
    /// <summary>
    /// Settings of type T read from a JSON document on a settings server. data holds the defaults
    /// until a download succeeds, then the downloaded values (members missing from the document keep
    /// T's defaults). A download is made only once the last one has expired, as its response's
    /// caching headers say.
    /// </summary>
    public class OnlineSettings<T> where T : class, new()
    {
        public const string DEFAULT_PATH = "settings.json";

        private readonly Uri _uri;
        private readonly JsonSerializerSettings _serializerSettings;
        private DateTime _expires = DateTime.MinValue;
        private bool _downloading;

        /// <summary>
        /// path is relative to baseUri (null: DEFAULT_PATH); defaultData null: a new T;
        /// serializerSettings null: JsonSettings.defaultSettings.
        /// </summary>
        public OnlineSettings(Uri baseUri, string path, T defaultData, JsonSerializerSettings serializerSettings)
        {
            _uri = new Uri(baseUri, path ?? DEFAULT_PATH);
            data = defaultData ?? new T();
            _serializerSettings = serializerSettings ?? JsonSettings.defaultSettings;
        }

        /// <summary>
        /// Raised on the main thread after data has been replaced by downloaded values.
        /// </summary>
        public event Action downloaded;

        public T data { get; private set; }

        /// <summary>
        /// Starts a download in a coroutine unless one is running or the last one has not expired.
        /// </summary>
        public void DownloadIfExpired()
        {
            if (_downloading || DateTime.UtcNow < _expires)
            {
                return;
            }

            _downloading = true;
            CoroutineUtil.StartCoroutine(Download());
        }

        private IEnumerator Download()
        {
            IRequest request = SeltalioWebClient.CreateGet(_uri);

            yield return request.SendAsync();

            _downloading = false;

            if (!request.isSuccessful)
            {
                Debug.LogWarning("[OnlineSettings] Download from " + _uri + " failed: "
                                 + (request.response != null ? request.response.status.ToString() : "no response"));
                yield break;
            }

            try
            {
                data = JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(request.response.data), _serializerSettings);
            }
            catch (JsonException e)
            {
                Debug.LogWarning("[OnlineSettings] Settings from " + _uri + " are not valid: " + e.Message);
                yield break;
            }

            _expires = request.response.expires;

            if (downloaded != null)
            {
                downloaded();
            }
        }
    }
}
