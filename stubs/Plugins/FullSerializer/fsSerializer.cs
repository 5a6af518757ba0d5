// Stand-in for FullSerializer (FullSerializer): serialization, JSON printing and parsing handed on to
// Newtonsoft.Json.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FullSerializer
{
    /// <summary>
    /// Serialized data: a JSON tree.
    /// </summary>
    public sealed class fsData
    {
        internal readonly JToken Token;

        internal fsData(JToken token)
        {
            Token = token;
        }
    }

    /// <summary>
    /// Whether a Try call succeeded, and why not.
    /// </summary>
    public struct fsResult
    {
        public bool Succeeded { get; private set; }
        public string Message { get; private set; }

        internal static fsResult Success()
        {
            return new fsResult { Succeeded = true };
        }

        internal static fsResult Fail(string message)
        {
            return new fsResult { Message = message };
        }
    }

    public class fsSerializer
    {
        public fsResult TrySerialize<T>(T instance, out fsData data)
        {
            data = new fsData(instance == null ? JValue.CreateNull() : JToken.FromObject(instance));
            return fsResult.Success();
        }

        /// <summary>
        /// Reads the data into instance; on failure instance is left as it was.
        /// </summary>
        public fsResult TryDeserialize<T>(fsData data, ref T instance)
        {
            try
            {
                instance = data.Token.ToObject<T>();
                return fsResult.Success();
            }
            catch (Exception e) when (e is JsonException || e is ArgumentException)
            {
                return fsResult.Fail(e.Message);
            }
        }
    }

    public static class fsJsonPrinter
    {
        public static string CompressedJson(fsData data)
        {
            return data.Token.ToString(Formatting.None);
        }
    }

    public static class fsJsonParser
    {
        /// <summary>
        /// Throws a JsonException on text that is not JSON.
        /// </summary>
        public static fsData Parse(string input)
        {
            return new fsData(JToken.Parse(input));
        }
    }
}
