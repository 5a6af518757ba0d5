using Newtonsoft.Json;

namespace Seltalio.Common
{
    /// <summary>
    /// Event stats holding a single value under the key "q", {"q": value}, so that it reads apart
    /// from a p value in the logs.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public class q<T>
    {
        [JsonProperty("q")]
        public readonly T value;

        public q(T value)
        {
            this.value = value;
        }
    }
}
