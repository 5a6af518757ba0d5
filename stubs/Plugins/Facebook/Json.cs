// Stand-in for the Facebook SDK's MiniJSON (Facebook.MiniJSON): parses with Newtonsoft.Json into plain
// objects, as the SDK hands them out.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>
        /// Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, whole numbers
        /// long, other numbers double. Null or text that is not JSON gives null.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }

            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                {
                    return ToPlain(JToken.ReadFrom(reader));
                }
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        private static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    return ((JObject)token).Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
                case JTokenType.Array:
                    return token.Select(ToPlain).ToList();
                case JTokenType.Integer:
                    return token.Value<long>();
                case JTokenType.Float:
                    return token.Value<double>();
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
