// Stand-in for the Unity engine (UnityEngine.WWW): downloads a URL (file:// paths are read from disk) in the
// background; a coroutine that yields it resumes once it is done. Image bytes are not decoded headless.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// A download started by the constructor. error is null on success.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        private readonly Task<byte[]> download;

        public WWW(string url)
        {
            this.url = url;
            download = Load(url);
        }

        static async Task<byte[]> Load(string url)
        {
            Uri uri = new Uri(url);
            if (uri.IsFile)
            {
                return File.ReadAllBytes(uri.LocalPath);
            }
            using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) })
            {
                return await client.GetByteArrayAsync(uri).ConfigureAwait(false);
            }
        }

        public string url { get; private set; }

        public bool isDone { get { return download.IsCompleted; } }

        public override bool keepWaiting { get { return !isDone; } }

        /// <summary>Why the download failed, or null (also while it runs).</summary>
        public string error
        {
            get { return download.IsFaulted ? download.Exception.GetBaseException().Message : download.IsCanceled ? "Request timed out" : null; }
        }

        /// <summary>A texture named after the URL; the image bytes are not decoded headless, so it is blank.</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D result = new Texture2D();
                result.name = url;
                return result;
            }
        }
    }
}
