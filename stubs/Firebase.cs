// Stand-in for Firebase (App, Unity editor settings, Auth, Realtime Database, Analytics): a server in
// process. The database is one in-memory JSON tree; every task completes at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase
{
    public class FirebaseApp
    {
        private static FirebaseApp defaultInstance = new FirebaseApp();

        public static FirebaseApp DefaultInstance
        {
            get { return defaultInstance; }
        }

        // Editor settings, kept as they were set.
        public string EditorDatabaseUrl { get; internal set; }
        public string EditorP12FileName { get; internal set; }
        public string EditorServiceAccountEmail { get; internal set; }
        public string EditorP12Password { get; internal set; }
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url)
        {
            app.EditorDatabaseUrl = url;
        }

        public static void SetEditorP12FileName(this FirebaseApp app, string fileName)
        {
            app.EditorP12FileName = fileName;
        }

        public static void SetEditorServiceAccountEmail(this FirebaseApp app, string email)
        {
            app.EditorServiceAccountEmail = email;
        }

        public static void SetEditorP12Password(this FirebaseApp app, string password)
        {
            app.EditorP12Password = password;
        }
    }
}

namespace Firebase.Auth
{
    public class Credential
    {
        internal readonly string Token;

        internal Credential(string token)
        {
            Token = token;
        }
    }

    public static class FacebookAuthProvider
    {
        public static Credential GetCredential(string accessToken)
        {
            return new Credential(accessToken);
        }
    }

    public class UserProfile
    {
        public string DisplayName { get; set; }
    }

    public class FirebaseUser
    {
        internal FirebaseUser(string userId)
        {
            UserId = userId;
        }

        public string UserId { get; private set; }
        public string DisplayName { get; private set; }

        public Task UpdateUserProfileAsync(UserProfile profile)
        {
            DisplayName = profile.DisplayName;
            return Task.CompletedTask;
        }
    }

    public class FirebaseAuth
    {
        private static FirebaseAuth defaultInstance = new FirebaseAuth();
        private static readonly Random random = new Random();

        // One account per Facebook token, so signing in again with it gives the same uid.
        private readonly Dictionary<string, FirebaseUser> usersByToken = new Dictionary<string, FirebaseUser>();

        public static FirebaseAuth DefaultInstance
        {
            get { return defaultInstance; }
        }

        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            if (string.IsNullOrEmpty(credential.Token))
            {
                return Task.FromException<FirebaseUser>(new InvalidOperationException("The credential has no access token."));
            }

            FirebaseUser user;
            if (!usersByToken.TryGetValue(credential.Token, out user))
            {
                user = new FirebaseUser(NewUid());
                usersByToken[credential.Token] = user;
            }
            return Task.FromResult(user);
        }

        public Task<FirebaseUser> SignInAnonymouslyAsync()
        {
            // A new uid is made on every call, whereas Firebase returns the anonymous user already
            // signed in, if there is one.
            return Task.FromResult(new FirebaseUser(NewUid()));
        }

        private static string NewUid()
        {
            const string chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
            char[] uid = new char[28];
            for (int i = 0; i < uid.Length; i++)
            {
                uid[i] = chars[random.Next(chars.Length)];
            }
            return new string(uid);
        }
    }
}

namespace Firebase.Database
{
    public static class ServerValue
    {
        // Written as the server's current time in Unix milliseconds.
        public static object Timestamp = new object();
    }

    public class FirebaseDatabase
    {
        private const string PushChars = "-0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz";
        private static FirebaseDatabase defaultInstance = new FirebaseDatabase();

        private readonly JObject root = new JObject();
        private long lastPushTime;
        private long pushCount;

        // Set by a test: the database's rules refuse every write.
        public bool WritesDenied;

        public static FirebaseDatabase DefaultInstance
        {
            get { return defaultInstance; }
        }

        public DatabaseReference RootReference
        {
            get { return new DatabaseReference(this, new string[0]); }
        }

        internal static string[] Split(string path)
        {
            return path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        internal static long NowMs()
        {
            return new DateTimeOffset(UnityEngine.Host.Now).ToUnixTimeMilliseconds();
        }

        internal static JToken Find(JToken node, IEnumerable<string> path)
        {
            foreach (string key in path)
            {
                JObject parent = node as JObject;
                node = parent == null ? null : parent[key];
            }
            return node;
        }

        internal JToken Get(string[] path)
        {
            JToken node = Find(root, path);
            JObject obj = node as JObject;
            return obj != null && obj.Count == 0 ? null : node;
        }

        // Puts value at path (null deletes it); nodes left empty are removed, as the server keeps none.
        internal void Set(string[] path, JToken value)
        {
            // At the root, a value that is not a node leaves the tree empty, whereas the server
            // can store a single value there.
            if (path.Length == 0)
            {
                root.RemoveAll();
                JObject obj = value as JObject;
                if (obj != null)
                {
                    foreach (JProperty property in obj.Properties().ToList())
                    {
                        root[property.Name] = property.Value;
                    }
                }
                return;
            }

            List<JObject> chain = new List<JObject> { root };
            for (int i = 0; i < path.Length - 1; i++)
            {
                JObject next = chain[i][path[i]] as JObject;
                if (next == null)
                {
                    if (value == null)
                    {
                        return;
                    }
                    next = new JObject();
                    chain[i][path[i]] = next;
                }
                chain.Add(next);
            }

            JObject parent = chain[chain.Count - 1];
            if (value == null)
            {
                parent.Remove(path[path.Length - 1]);
            }
            else
            {
                parent[path[path.Length - 1]] = value;
            }

            for (int i = chain.Count - 1; i > 0 && chain[i].Count == 0; i--)
            {
                chain[i - 1].Remove(path[i - 1]);
            }
        }

        // Turns a written value into JSON: dictionaries become nodes, the timestamp marker the time.
        internal static JToken ToToken(object value, long now)
        {
            if (value == null)
            {
                return null;
            }
            if (ReferenceEquals(value, ServerValue.Timestamp))
            {
                return new JValue(now);
            }

            IDictionary<string, object> dictionary = value as IDictionary<string, object>;
            if (dictionary != null)
            {
                JObject obj = new JObject();
                foreach (KeyValuePair<string, object> pair in dictionary)
                {
                    JToken child = ToToken(pair.Value, now);
                    if (child != null)
                    {
                        obj[pair.Key] = child;
                    }
                }
                return obj.Count > 0 ? obj : null;
            }

            return JToken.FromObject(value);
        }

        // Keys start with the time and end with a counter, so they are unique and sort in push order.
        internal string NextPushKey()
        {
            // Firebase fills the last 12 characters with random ones, raised by one for pushes in
            // the same millisecond, rather than using a count, so its keys from different clients
            // do not collide.
            long time = Math.Max(NowMs(), lastPushTime);
            lastPushTime = time;
            pushCount++;

            char[] key = new char[20];
            for (int i = 7; i >= 0; i--)
            {
                key[i] = PushChars[(int)(time % 64)];
                time /= 64;
            }
            long count = pushCount;
            for (int i = 19; i >= 8; i--)
            {
                key[i] = PushChars[(int)(count % 64)];
                count /= 64;
            }
            return new string(key);
        }
    }

    public class Query
    {
        internal readonly FirebaseDatabase Database;
        internal readonly string[] Path;

        private string orderByChild;
        private bool orderByValue;
        private string equalTo;
        private int limitToLast;

        internal Query(FirebaseDatabase database, string[] path)
        {
            Database = database;
            Path = path;
        }

        public Query OrderByChild(string path)
        {
            Query query = Copy();
            query.orderByChild = path;
            return query;
        }

        public Query OrderByValue()
        {
            Query query = Copy();
            query.orderByValue = true;
            return query;
        }

        public Query EqualTo(string value)
        {
            Query query = Copy();
            query.equalTo = value;
            return query;
        }

        public Query LimitToLast(int limit)
        {
            Query query = Copy();
            query.limitToLast = limit;
            return query;
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            JToken node = Database.Get(Path);
            if (node != null && (orderByChild != null || orderByValue || equalTo != null || limitToLast > 0))
            {
                node = Select(node as JObject);
            }
            return Task.FromResult(new DataSnapshot(node == null ? null : node.DeepClone()));
        }

        private Query Copy()
        {
            return new Query(Database, Path)
            {
                orderByChild = orderByChild,
                orderByValue = orderByValue,
                equalTo = equalTo,
                limitToLast = limitToLast
            };
        }

        // The children matching the query, in its order; null when none match.
        private JObject Select(JObject node)
        {
            if (node == null)
            {
                return null;
            }

            IEnumerable<JProperty> children = node.Properties();
            if (equalTo != null)
            {
                children = children.Where(p =>
                {
                    JValue value = OrderValue(p) as JValue;
                    return value != null && value.Type == JTokenType.String && (string)value == equalTo;
                });
            }

            List<JProperty> sorted = children.ToList();
            sorted.Sort((a, b) => Compare(OrderValue(a), a.Name, OrderValue(b), b.Name));
            if (limitToLast > 0 && sorted.Count > limitToLast)
            {
                sorted = sorted.Skip(sorted.Count - limitToLast).ToList();
            }

            if (sorted.Count == 0)
            {
                return null;
            }
            return new JObject(sorted.Select(p => new JProperty(p.Name, p.Value)));
        }

        private JToken OrderValue(JProperty child)
        {
            if (orderByChild != null)
            {
                return FirebaseDatabase.Find(child.Value, FirebaseDatabase.Split(orderByChild));
            }
            if (orderByValue)
            {
                return child.Value;
            }
            // Keys are compared here as strings, so key "120" sorts before "50". When ordering by
            // key, the server puts keys that parse as 32-bit integers first, in numeric order.
            return new JValue(child.Name);
        }

        // Absent, then booleans, then numbers, then strings (by character, as the server sorts them,
        // so "120" comes before "50"), then nodes; equal values by key.
        private static int Compare(JToken a, string keyA, JToken b, string keyB)
        {
            int rankA = Rank(a);
            int rankB = Rank(b);
            int result = rankA.CompareTo(rankB);
            if (result == 0)
            {
                if (rankA == 1)
                {
                    result = ((bool)a).CompareTo((bool)b);
                }
                else if (rankA == 2)
                {
                    result = Number(a).CompareTo(Number(b));
                }
                else if (rankA == 3)
                {
                    result = string.CompareOrdinal((string)a, (string)b);
                }
            }
            return result != 0 ? result : string.CompareOrdinal(keyA, keyB);
        }

        private static int Rank(JToken value)
        {
            if (value == null || value.Type == JTokenType.Null)
            {
                return 0;
            }
            switch (value.Type)
            {
                case JTokenType.Boolean:
                    return 1;
                case JTokenType.Integer:
                case JTokenType.Float:
                    return 2;
                case JTokenType.String:
                    return 3;
                default:
                    return 4;
            }
        }

        private static double Number(JToken value)
        {
            return double.Parse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }

    public class DatabaseReference : Query
    {
        internal DatabaseReference(FirebaseDatabase database, string[] path)
            : base(database, path)
        {
        }

        public DatabaseReference Child(string pathString)
        {
            return new DatabaseReference(Database, Path.Concat(FirebaseDatabase.Split(pathString)).ToArray());
        }

        public DatabaseReference Push()
        {
            return Child(Database.NextPushKey());
        }

        // Each key is a path below this reference ("a/b" allowed) whose node is replaced by its value.
        public Task UpdateChildrenAsync(IDictionary<string, object> update)
        {
            if (Database.WritesDenied)
            {
                return Task.FromException(new InvalidOperationException("Permission denied"));
            }
            long now = FirebaseDatabase.NowMs();
            foreach (KeyValuePair<string, object> pair in update)
            {
                Database.Set(Path.Concat(FirebaseDatabase.Split(pair.Key)).ToArray(), FirebaseDatabase.ToToken(pair.Value, now));
            }
            return Task.CompletedTask;
        }
    }

    public class DataSnapshot
    {
        private readonly JToken node;

        internal DataSnapshot(JToken node)
        {
            this.node = node;
        }

        public object Value
        {
            // Every node becomes a dictionary here. Firebase returns a list for a node whose keys
            // are all integers and that has values for more than half of the keys from 0 up to its
            // largest key.
            get { return ToValue(node); }
        }

        public bool HasChildren
        {
            get
            {
                JObject obj = node as JObject;
                return obj != null && obj.Count > 0;
            }
        }

        public DataSnapshot Child(string path)
        {
            return new DataSnapshot(FirebaseDatabase.Find(node, FirebaseDatabase.Split(path)));
        }

        public string GetRawJsonValue()
        {
            return node == null ? null : node.ToString(Formatting.None);
        }

        private static object ToValue(JToken token)
        {
            if (token == null)
            {
                return null;
            }

            JObject obj = token as JObject;
            if (obj != null)
            {
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                foreach (JProperty property in obj.Properties())
                {
                    dictionary[property.Name] = ToValue(property.Value);
                }
                return dictionary;
            }

            switch (token.Type)
            {
                case JTokenType.Integer:
                    return (long)token;
                case JTokenType.Float:
                    return (double)token;
                case JTokenType.Boolean:
                    return (bool)token;
                case JTokenType.String:
                    return (string)token;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name;
        public readonly string Value;

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }
    }

    public class AnalyticsEvent
    {
        public string Name;
        public Parameter[] Parameters;
    }

    public static class FirebaseAnalytics
    {
        public static List<AnalyticsEvent> Events = new List<AnalyticsEvent>();

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            // Events are only recorded in this list, whereas the SDK sends them to Analytics.
            Events.Add(new AnalyticsEvent { Name = name, Parameters = parameters });
        }
    }
}
