// Stand-in for the Facebook SDK (FB, sign-in, sharing, Graph API results, app events): signed out until the game signs in, then signed in as the one local player, whose profile and friends (FB.friends, none unless a run adds them) the Graph query returns; shared links are recorded; app events record nothing.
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

    /// <summary>The answer to a sign-in request.</summary>
    public interface ILoginResult
    {
        bool Cancelled { get; }
        string Error { get; }
    }

    /// <summary>The answer to a share request.</summary>
    public interface IShareResult
    {
        bool Cancelled { get; }
        string Error { get; }
    }

    public static class AppEventName
    {
        public const string AchievedLevel = "fb_mobile_level_achieved";
    }

    public static class FB
    {
        /// <summary>Set when the game signs in; a fresh world starts signed out.</summary>
        static bool loggedIn;

        /// <summary>The names of the player's friends who play the game; none unless a run adds them (a fresh world has none).</summary>
        public static readonly List<string> friends = new List<string>();

        /// <summary>Every address the player shared, oldest first (a fresh world has none).</summary>
        public static readonly List<Uri> sharedLinks = new List<Uri>();

        static FB()
        {
            Host.StaticResets += () => { loggedIn = false; friends.Clear(); sharedLinks.Clear(); };
        }

        public static bool IsLoggedIn
        {
            get { return loggedIn; }
        }

        public static void Init()
        {
        }

        /// <summary>Signs the local player in, granting the permissions asked for, and answers at once.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            loggedIn = true;
            callback(new Result());
        }

        /// <summary>Posts the link on the signed-in player's wall and answers at once; signed out, the answer holds an error.</summary>
        public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            var result = new Result();
            if (loggedIn)
            {
                sharedLinks.Add(contentURL);
            }
            else
            {
                result.Error = "Not signed in";
            }
            callback?.Invoke(result);
        }

        /// <summary>
        /// Answers "/me?fields=..." with the local player's profile, holding the fields asked for:
        /// id, name (this machine's user), picture (an address on this machine) and friends (the
        /// friends list). Signed out, the answer holds no profile.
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
                        case "friends":
                            var data = new JArray();
                            for (int i = 0; i < friends.Count; i++) data.Add(new JObject { ["id"] = (i + 2).ToString(), ["name"] = friends[i] });
                            profile["friends"] = new JObject { ["data"] = data };
                            break;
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

        class Result : ILoginResult, IShareResult
        {
            public bool Cancelled { get; set; }
            public string Error { get; set; }
        }

        class GraphResult : IGraphResult
        {
            public GraphResult(string rawResult) { RawResult = rawResult; }
            public string RawResult { get; private set; }
        }
    }
}
