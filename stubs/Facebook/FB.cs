// Stand-in for the Facebook SDK (FB, Graph API results, app events): signed out until the game signs in, then signed in as the one local player, whose profile the Graph query returns; app events record nothing.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod { GET, POST, DELETE }

    /// <summary>The answer to a Graph query, as the JSON text the server sent.</summary>
    public interface IGraphResult
    {
        string RawResult { get; }
    }

    public static class AppEventName
    {
        public const string AchievedLevel = "fb_mobile_level_achieved";
    }

    public static class FB
    {
        /// <summary>Set when the game signs in; a fresh world starts signed out.</summary>
        static bool loggedIn;

        static FB()
        {
            Host.StaticResets += () => loggedIn = false;
        }

        public static bool IsLoggedIn
        {
            get { return loggedIn; }
        }

        public static void Init()
        {
        }

        /// <summary>
        /// Answers "/me?fields=..." with the local player's profile, holding the fields asked for:
        /// id, name (this machine's user), picture (an address on this machine) and friends (no
        /// one else plays here). Signed out, the answer holds no profile.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            string raw = null;
            if (loggedIn && query.StartsWith("/me"))
            {
                string id = "1";
                var profile = new JObject();
                int fieldsAt = query.IndexOf("fields=", StringComparison.Ordinal);
                string[] fields = fieldsAt < 0 ? new[] { "id", "name" } : query.Substring(fieldsAt + 7).Split(',');
                foreach (string field in fields)
                {
                    switch (field)
                    {
                        case "id": profile["id"] = id; break;
                        case "name": profile["name"] = Environment.UserName; break;
                        case "picture": profile["picture"] = new JObject { ["data"] = new JObject { ["url"] = "http://localhost/" + id + "/picture" } }; break;
                        case "friends": profile["friends"] = new JObject { ["data"] = new JArray() }; break;
                    }
                }
                raw = profile.ToString();
            }
            callback(new GraphResult(raw));
        }

        public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
        {
        }

        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
        {
        }

        class GraphResult : IGraphResult
        {
            public GraphResult(string rawResult) { RawResult = rawResult; }
            public string RawResult { get; private set; }
        }
    }
}
