// Stand-in for the Facebook SDK for Unity: a local sign-in service. Login signs in the account named
// by the environment variable FB_ACCOUNT ("player" when unset); the profile query answers that
// account's names and email, the friends query the accounts named in FB_FRIENDS (comma-separated);
// app events are kept in a list.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod
    {
        /// <summary>
        /// Only GET exists here; the SDK's HttpMethod also has POST and DELETE.
        /// </summary>
        GET
    }

    public class AccessToken
    {
        public string TokenString;
        public string UserId;
    }

    public class LoginResult
    {
        public AccessToken AccessToken;
        public string Error;
    }

    public class GraphResult
    {
        public Dictionary<string, object> ResultDictionary;
        public string Error;
    }

    public class AppEvent
    {
        public string Name;
        public float? ValueToSum;
        public Dictionary<string, object> Parameters;
    }

    public static class FB
    {
        public static List<AppEvent> AppEvents = new List<AppEvent>();

        private static bool initialized;
        private static string account;

        public static bool IsInitialized
        {
            get { return initialized; }
        }

        /// <summary>
        /// The callback runs at once and no app id is read, whereas the SDK initializes from the
        /// app's Facebook settings and calls back when it is ready.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null)
        {
            initialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>
        /// The permissions are ignored and no dialog appears, whereas the SDK asks the user to
        /// grant them.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<LoginResult> callback)
        {
            LoginResult result = new LoginResult();
            if (!initialized)
            {
                result.Error = "FB.Init has not been called";
            }
            else
            {
                account = Environment.GetEnvironmentVariable("FB_ACCOUNT");
                if (string.IsNullOrEmpty(account))
                {
                    account = "player";
                }
                result.AccessToken = new AccessToken { TokenString = "token-" + account, UserId = UserIdOf(account) };
            }

            if (callback != null)
            {
                callback(result);
            }
        }

        public static void LogOut()
        {
            account = null;
        }

        // Answers "/me?fields=a,b,..." for the signed-in account, and "/me/friends?fields=..." with
        // "data", a list of the friends' entries, with the fields asked for.
        public static void API(string query, HttpMethod method, FacebookDelegate<GraphResult> callback)
        {
            // Nothing is sent to the Graph API: method is ignored and only the two paths below are
            // answered.
            GraphResult result = new GraphResult();
            string[] parts = query.Split('?');
            string path = parts[0].Trim('/');
            if (account == null)
            {
                result.Error = "not logged in";
            }
            else if (path != "me" && path != "me/friends")
            {
                result.Error = "unknown query: " + query;
            }
            else
            {
                string fields = "id";
                foreach (string parameter in parts.Skip(1).SelectMany(p => p.Split('&')))
                {
                    if (parameter.StartsWith("fields="))
                    {
                        fields = parameter.Substring("fields=".Length);
                    }
                }

                if (path == "me")
                {
                    result.ResultDictionary = Profile(account, fields);
                }
                else
                {
                    string friends = Environment.GetEnvironmentVariable("FB_FRIENDS") ?? string.Empty;
                    result.ResultDictionary = new Dictionary<string, object>();
                    result.ResultDictionary["data"] = friends.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                        .Select(friend => (object)Profile(friend, fields)).ToList();
                }
            }

            if (callback != null)
            {
                callback(result);
            }
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            AppEvents.Add(new AppEvent { Name = logEvent, ValueToSum = valueToSum, Parameters = parameters });
        }

        // The fields asked for of an account's profile: its id, names and email.
        private static Dictionary<string, object> Profile(string name, string fields)
        {
            string[] names = name.Split(new[] { '.', '_', '-', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, object> profile = new Dictionary<string, object>();
            profile["id"] = UserIdOf(name);
            profile["first_name"] = names.Length > 0 ? Capitalize(names[0]) : name;
            profile["last_name"] = string.Join(" ", names.Skip(1).Select(Capitalize));
            profile["email"] = name + "@example.com";

            Dictionary<string, object> answer = new Dictionary<string, object>();
            foreach (string field in fields.Split(','))
            {
                if (profile.ContainsKey(field))
                {
                    answer[field] = profile[field];
                }
            }
            return answer;
        }

        // A numeric id that is always the same for the same account (FNV-1a of its name).
        private static string UserIdOf(string name)
        {
            ulong hash = 14695981039346656037UL;
            foreach (char c in name)
            {
                hash = (hash ^ c) * 1099511628211UL;
            }
            return (hash % 1000000000000000UL).ToString(CultureInfo.InvariantCulture);
        }

        private static string Capitalize(string word)
        {
            return char.ToUpperInvariant(word[0]) + word.Substring(1);
        }
    }
}
