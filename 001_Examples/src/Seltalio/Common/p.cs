using Newtonsoft.Json;

namespace Seltalio.Common
{
    /// <summary>
    /// Event stats holding a single value, serialized as {"p": value}.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public class p<T>
    {
        [JsonProperty("p")]
        public readonly T value;

        public p(T value)
        {
            this.value = value;
        }
    }
}
