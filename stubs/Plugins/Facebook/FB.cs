// Stand-in for the Facebook SDK for Unity (Facebook.Unity): no network. A log-in call signs in one
// local player with the permissions asked for; graph calls answer from that player (no friends, no
// other scores), a frame later as a network answer comes.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.MiniJSON;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    /// <summary>
    /// The signed-in player's token; null while logged out.
    /// </summary>
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; internal set; }
        public List<string> Permissions { get; internal set; }
    }

    /// <summary>
    /// Entry point of the SDK: init, log-in and graph calls, all answered locally.
    /// </summary>
    public static class FB
    {
        private const string PlayerId = "local";
        private const string PublishPermission = "publish_actions";

        /// <summary>The local player's score on the app's scoreboard; null until one is posted.</summary>
        private static long? playerScore;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>No Facebook app is configured here, so the ID is empty.</summary>
        public static string AppId
        {
            get { return string.Empty; }
        }

        private static string PlayerName
        {
            get { return Environment.UserName; }
        }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Debug.Log("[Facebook] App activated");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log("[Facebook] Logged out");
        }

        /// <summary>
        /// Answers /me, /me/friends, /app/scores and /me/scores (GET, POST ?score=N, DELETE) for the
        /// local player; writing needs the publish permission. Any other call answers an error.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            Result result = Graph(query, method);
            if (callback != null)
            {
                GraphReply.Send(() => callback(result));
            }
        }

        private static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            List<string> granted = IsLoggedIn ? AccessToken.CurrentAccessToken.Permissions : new List<string>();
            AccessToken.CurrentAccessToken = new AccessToken
            {
                UserId = PlayerId,
                Permissions = granted.Union(permissions).ToList()
            };
            Debug.Log("[Facebook] Logged in as " + PlayerName + " (" + string.Join(", ", AccessToken.CurrentAccessToken.Permissions) + ")");

            callback?.Invoke(new Result(new Dictionary<string, object>
            {
                { "user_id", PlayerId },
                { "granted_permissions", AccessToken.CurrentAccessToken.Permissions }
            }, null));
        }

        private static Result Graph(string query, HttpMethod method)
        {
            if (!IsLoggedIn)
            {
                return new Result(null, "Not logged in");
            }

            string path = query.Split('?')[0].Trim('/');
            Dictionary<string, object> player = new Dictionary<string, object> { { "id", PlayerId }, { "name", PlayerName } };

            if (method == HttpMethod.GET && path == "me")
            {
                player["first_name"] = PlayerName;
                return new Result(player, null);
            }

            if (method == HttpMethod.GET && path == "me/friends")
            {
                return new Result(new Dictionary<string, object> { { "data", new object[0] } }, null);
            }

            if (path != "me/scores" && !(method == HttpMethod.GET && path == "app/scores"))
            {
                return new Result(null, "Unsupported graph call: " + method + " " + query);
            }

            if (method != HttpMethod.GET && !AccessToken.CurrentAccessToken.Permissions.Contains(PublishPermission))
            {
                return new Result(null, "Requires the " + PublishPermission + " permission");
            }

            if (method == HttpMethod.POST)
            {
                long score;
                string argument = query.Split('?', '&').FirstOrDefault(a => a.StartsWith("score="));
                if (argument == null || !long.TryParse(argument.Substring(6), out score))
                {
                    return new Result(null, "Missing score");
                }

                playerScore = score;
                return new Result(new Dictionary<string, object> { { "success", true } }, null);
            }

            if (method == HttpMethod.DELETE)
            {
                playerScore = null;
                return new Result(new Dictionary<string, object> { { "success", true } }, null);
            }

            List<object> scores = new List<object>();
            if (playerScore.HasValue)
            {
                scores.Add(new Dictionary<string, object> { { "user", player }, { "score", playerScore.Value } });
            }

            return new Result(new Dictionary<string, object> { { "data", scores } }, null);
        }

        /// <summary>
        /// One answer: an error, or the answer object as JSON and parsed back.
        /// </summary>
        private class Result : ILoginResult, IGraphResult
        {
            internal Result(object answer, string error)
            {
                Error = error;
                RawResult = answer == null ? null : JsonConvert.SerializeObject(answer);
                ResultDictionary = Json.Deserialize(RawResult) as IDictionary<string, object>;
            }

            public string Error { get; private set; }
            public bool Cancelled { get { return false; } }
            public string RawResult { get; private set; }
            public IDictionary<string, object> ResultDictionary { get; private set; }
        }

        /// <summary>
        /// Delivers one graph answer on its first Update, then removes itself.
        /// </summary>
        private class GraphReply : MonoBehaviour
        {
            private Action reply;

            internal static void Send(Action reply)
            {
                new GameObject("GraphReply").AddComponent<GraphReply>().reply = reply;
            }

            private void Update()
            {
                Action answer = reply;
                reply = null;
                Destroy(gameObject);
                answer?.Invoke();
            }
        }
    }

    public static class Utilities
    {
        /// <summary>
        /// Reads a parsed JSON value of the given type; false when the key is missing or holds
        /// another type.
        /// </summary>
        public static bool TryGetValue<T>(this IDictionary<string, object> dictionary, string key, out T value)
        {
            object found;
            if (dictionary.TryGetValue(key, out found) && found is T)
            {
                value = (T)found;
                return true;
            }

            value = default(T);
            return false;
        }
    }
}
