/*
 * Runs one HTTP exchange through WebClient's shared HttpClient, leaving the answer in response, or
 * the caught exception in _error for LogError to report once the caller resumes. WithContent and
 * WithHeader fill the fields that Exchange reads when it starts, so they must be called before
 * Send or SendAsync. Cache lookups and saves go through WebClient.LoadCache and SaveCache, keyed
 * by the redirected URI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Seltalio.Common.HTTP
{
    /// <summary>
    /// A request built by WebClient. The exchange runs on the thread pool; Send blocks until it
    /// ends, and SendAsync lets a coroutine poll it frame by frame. A GET is answered from the
    /// response cache while the cached copy is fresh, and revalidated by its ETag once it is not.
    /// </summary>
    public class Request : IRequest
    {
        private readonly HttpMethod _method;
        private readonly Uri _uri;
        private readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();
        private byte[] _content;
        private string _contentType;
        private Exception _error;

        public Request(HttpMethod method, Uri uri)
        {
            _method = method;
            _uri = uri;
            timeout = WebClient.timeout;
        }

        public float timeout { get; set; }

        public bool isSuccessful
        {
            // A cached answer counts too; it carries its stored status, which is OK because only
            // OK answers are saved.
            get { return response != null && (int)response.status >= 200 && (int)response.status < 300; }
        }

        public IResponse response { get; private set; }

        public Request WithContent(byte[] content, string contentType)
        {
            _content = content;
            _contentType = contentType;
            return this;
        }

        /// <summary>
        /// A null value adds nothing.
        /// </summary>
        public Request WithHeader(string name, string value)
        {
            if (value != null)
            {
                _headers.Add(new KeyValuePair<string, string>(name, value));
            }
            return this;
        }

        public void Send()
        {
            // GetResult blocks the caller until Exchange ends. Failures inside its try are kept in
            // _error instead of thrown, so LogError reports them here.
            Exchange().GetAwaiter().GetResult();
            LogError();
        }

        public IEnumerator SendAsync()
        {
            // Exchange is called before the iterator runs, so sending starts even if the
            // enumerator is never stepped; WaitFor only polls.
            return WaitFor(Exchange());
        }

        private IEnumerator WaitFor(Task exchange)
        {
            while (!exchange.IsCompleted)
            {
                yield return null;
            }
            LogError();
        }

        private async Task Exchange()
        {
            // Redirecting first means the cache is keyed by the URL actually contacted.
            Uri uri = WebClient.Redirect(_uri);
            bool isGet = _method == HttpMethod.Get;
            WebClient.CacheEntry cached = isGet ? WebClient.LoadCache(uri) : null;
            DateTime now = DateTime.UtcNow;

            // A copy is fresh only while its expiry lies strictly after now.
            if (cached != null && cached.expires > now)
            {
                response = cached.ToResponse();
                return;
            }

            try
            {
                using (HttpRequestMessage message = new HttpRequestMessage(_method, uri))
                using (CancellationTokenSource cancel = new CancellationTokenSource())
                {
                    // A timeout of 0 sets no cancellation, and the shared client's own timeout is
                    // infinite, so the wait has no limit. The same token also bounds reading the
                    // body.
                    if (timeout > float.Epsilon)
                    {
                        cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
                    }
                    foreach (KeyValuePair<string, string> header in _headers)
                    {
                        message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                    if (cached != null && cached.etag != null)
                    {
                        // Reaching here with a cached entry means it is stale; its ETag asks the
                        // server to answer 304 if nothing changed.
                        message.Headers.TryAddWithoutValidation("If-None-Match", cached.etag);
                    }
                    if (_content != null)
                    {
                        message.Content = new ByteArrayContent(_content);
                        // A malformed content type makes Parse throw inside the try, so it ends up
                        // in _error.
                        message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(_contentType);
                    }

                    // ConfigureAwait(false) lets the continuations run on the thread pool, so Send
                    // blocking the main thread cannot deadlock waiting for them.
                    using (HttpResponseMessage reply = await WebClient.http.SendAsync(message, cancel.Token).ConfigureAwait(false))
                    {
                        byte[] data = await reply.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false);
                        CacheControlHeaderValue cacheControl = reply.Headers.CacheControl;
                        // With max-age 60 the copy stays fresh until now plus 60 seconds; without
                        // max-age the Expires header is used, and with neither, expires equals
                        // now, so the answer is already stale.
                        DateTime expires = cacheControl != null && cacheControl.MaxAge.HasValue
                            ? now + cacheControl.MaxAge.Value
                            : reply.Content.Headers.Expires.HasValue ? reply.Content.Headers.Expires.Value.UtcDateTime : now;

                        // The 304 body is dropped; the stored body is served with refreshed times.
                        if (cached != null && reply.StatusCode == System.Net.HttpStatusCode.NotModified)
                        {
                            cached.expires = expires;
                            cached.stored = now;
                            WebClient.SaveCache(uri, cached);
                            response = cached.ToResponse();
                            return;
                        }

                        NameValueCollection headers = new NameValueCollection();
                        foreach (KeyValuePair<string, IEnumerable<string>> header in reply.Headers.Concat(reply.Content.Headers))
                        {
                            // A header with several values reads as one string joined by ", ".
                            headers.Add(header.Key, string.Join(", ", header.Value));
                        }
                        // The cast keeps status codes that HTTPStatus does not name.
                        Response received = new Response((HTTPStatus)(int)reply.StatusCode, headers, data, expires);
                        string etag = reply.Headers.ETag != null ? reply.Headers.ETag.ToString() : null;

                        // An answer that is neither fresh nor carries an ETag could never be
                        // reused, so it is not saved.
                        if (isGet && received.status == HTTPStatus.OK && (cacheControl == null || !cacheControl.NoStore)
                            && (expires > now || etag != null))
                        {
                            WebClient.SaveCache(uri, new WebClient.CacheEntry(received, etag, now));
                        }
                        response = received;
                    }
                }
            }
            catch (Exception e)
            {
                // This includes cancellation by the timeout; response then stays null.
                _error = e;
            }
        }

        private void LogError()
        {
            if (_error != null)
            {
                // The message names the URL as given, not the redirected one.
                Debug.LogWarning("[WebClient] " + _method + " " + _uri + " failed: " + _error.Message);
            }
        }
    }
}
