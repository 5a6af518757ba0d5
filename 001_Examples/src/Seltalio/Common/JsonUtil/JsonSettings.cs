using Newtonsoft.Json;

namespace Seltalio.Common.JsonUtil
{
    /// <summary>
    /// Serializer settings shared by the library's JSON data: null members are left out, dates stay
    /// in the kind they were given, and numbers use the invariant culture (Newtonsoft's default).
    /// </summary>
    public static class JsonSettings
    {
        public static readonly JsonSerializerSettings defaultSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        };
    }
}
