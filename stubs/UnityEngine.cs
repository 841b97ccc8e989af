// Stand-in for the Unity engine: only the members this project calls, run by a simple host loop
// (static class Host) that builds a scene in code and steps simulated frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// The host loop: scene loading, frames, messages, invokes and coroutines. All world state is
    /// kept in static fields here.
    /// </summary>
    public static class Host
    {
        public const float FrameTime = 0.02f;

        /// <summary>Exceptions thrown by game messages, invokes and coroutines (also logged).</summary>
        public static List<Exception> Errors = new List<Exception>();

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Component> updaters = new List<Component>();
        internal static List<Component> pendingAwake = new List<Component>();
        internal static List<Component> pendingStart = new List<Component>();
        internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool loading;
        internal static bool inFrame;
        internal static string pendingLevel;
        internal static long frameCount;
        internal static double pausedSeconds;
        internal static long invokeSeq;
        internal static DateTime startWall = DateTime.Now;

        /// <summary>Wall time at start plus simulated time plus paused time (local kind).</summary>
        public static DateTime Now
        {
            get { return startWall.AddSeconds(frameCount * (double)FrameTime + pausedSeconds); }
        }

        /// <summary>Live GameObjects in creation order, active or not.</summary>
        public static List<GameObject> Objects
        {
            get { return objects.Where(o => !o.destroyed).ToList(); }
        }

        public static void LoadScene(string name, Action build)
        {
            builders[name] = build;
            Load(name);
        }

        public static void Frame()
        {
            inFrame = true;
            frameCount++;
            Assets.SimpleAndroidNotifications.NotificationManager.ShowDue(Now);
            RunPendingStarts();
            var updating = updaters.ToList();
            foreach (var c in updating)
            {
                // FixedUpdate runs exactly once per frame, just before Update, with the same fixed
                // step; Unity calls it once per fixed timestep, which can be zero or several times
                // in one frame.
                if (c.fixedUpdateMethod != null && Updates(c)) Call(c, c.fixedUpdateMethod, null);
            }
            foreach (var c in updating)
            {
                if (c.updateMethod != null && Updates(c)) Call(c, c.updateMethod, null);
            }
            var due = invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ThenBy(i => i.seq).ToList();
            foreach (var entry in due)
            {
                if (!invokes.Remove(entry) || entry.target.destroyed) continue;
                var method = FindMethod(entry.target.GetType(), entry.method, 0);
                if (method == null)
                {
                    Fail(new MissingMethodException("Trying to Invoke method: " + entry.target.GetType().Name + "." + entry.method + " couldn't be called."));
                    continue;
                }
                Call(entry.target, method, null);
            }
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                // Only a destroyed owner ends a coroutine here, so one whose GameObject is set
                // inactive keeps stepping; Unity stops a MonoBehaviour's coroutines when its
                // GameObject is deactivated.
                if (co.owner.destroyed)
                {
                    co.done = true;
                    continue;
                }
                if (co.Ready()) co.Step();
            }
            coroutines.RemoveAll(co => co.done);
            inFrame = false;
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                Load(level);
            }
        }

        /// <summary>Frames until that much simulated time has passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>The app goes to the background: the clock moves with no frames.</summary>
        public static void Pause(float seconds)
        {
            foreach (var c in components.ToList())
            {
                if (!c.destroyed) SendMessage(c, "OnApplicationPause", true);
            }
            pausedSeconds += seconds;
            Assets.SimpleAndroidNotifications.NotificationManager.ShowDue(Now);
            foreach (var c in components.ToList())
            {
                if (!c.destroyed) SendMessage(c, "OnApplicationPause", false);
            }
        }

        public static void Quit()
        {
            foreach (var c in components.ToList())
            {
                if (!c.destroyed) SendMessage(c, "OnApplicationQuit");
            }
            PlayerPrefs.Save();
        }

        internal static void RequestLoad(string name)
        {
            if (inFrame) pendingLevel = name;
            else Load(name);
        }

        static void Load(string name)
        {
            Action build;
            if (!builders.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder registered.");
                return;
            }
            var doomed = components.Where(c => !c.destroyed && !c.gameObject.Kept()).ToList();
            foreach (var c in doomed)
            {
                SendMessage(c, "OnDestroy");
            }
            foreach (var go in objects.Where(o => !o.destroyed && !o.Kept()).ToList())
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            updaters.RemoveAll(c => c.destroyed);
            pendingAwake.RemoveAll(c => c.destroyed);
            pendingStart.RemoveAll(c => c.destroyed);
            invokes.RemoveAll(i => i.target.destroyed);
            coroutines.RemoveAll(co => co.owner.destroyed);

            Application.loadedLevelName = name;
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            var awake = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (var c in awake)
            {
                // Awake goes to every live component, active or not, whereas Unity holds back
                // Awake on an inactive GameObject until it is first activated.
                if (!c.destroyed) SendMessage(c, "Awake");
            }
            RunPendingStarts();
        }

        /// <summary>A component joins the world: Awake now, or after the build during a load; Start later.</summary>
        internal static void Register(Component c)
        {
            components.Add(c);
            if (c is MonoBehaviour)
            {
                c.updateMethod = FindMethod(c.GetType(), "Update", 0);
                c.fixedUpdateMethod = FindMethod(c.GetType(), "FixedUpdate", 0);
                if (c.updateMethod != null || c.fixedUpdateMethod != null) updaters.Add(c);
            }
            if (loading) pendingAwake.Add(c);
            pendingStart.Add(c);
        }

        internal static void AwakeNow(IEnumerable<Component> added)
        {
            // While a scene is being built, Awake waits until the whole build has run and Load
            // sends it, whereas Unity calls Awake inside AddComponent or Instantiate for an active
            // object.
            if (loading) return;
            foreach (var c in added.ToList())
            {
                if (!c.destroyed) SendMessage(c, "Awake");
            }
        }

        static void RunPendingStarts()
        {
            while (pendingStart.Count > 0)
            {
                var starting = pendingStart.ToList();
                pendingStart.Clear();
                foreach (var c in starting)
                {
                    if (c.destroyed) continue;
                    c.started = true;
                    // Start goes to every live component, enabled or not and active or not; Unity
                    // sends Start only when the script is enabled on an active GameObject, just
                    // before its first Update.
                    SendMessage(c, "Start");
                }
            }
        }

        static bool Updates(Component c)
        {
            if (c.destroyed || !c.started) return false;
            return ((Behaviour)c).enabled && c.gameObject.activeInHierarchy;
        }

        internal static void SendMessage(Component c, string message, params object[] args)
        {
            var method = FindMethod(c.GetType(), message, args.Length);
            if (method != null) Call(c, method, args.Length == 0 ? null : args);
        }

        public static void Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Fail(e.InnerException ?? e);
            }
        }

        internal static void Fail(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e);
        }

        /// <summary>A method of that name and parameter count, private or public, on the type or a base type.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            }
            methodCache[key] = found;
            return found;
        }

        /// <summary>Runs a coroutine body up to its next yield; exceptions end it and are logged.</summary>
        internal static bool MoveNext(IEnumerator routine)
        {
            try
            {
                return routine.MoveNext();
            }
            catch (Exception e)
            {
                Fail(e);
                return false;
            }
        }
    }

    internal class InvokeEntry
    {
        public MonoBehaviour target;
        public string method;
        public float due;
        public long seq;
    }

    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            // Disabled components and inactive objects count here, unlike Unity's
            // FindObjectOfType, which skips objects that are not active.
            return Host.components.FirstOrDefault(c => !c.destroyed && c is T) as T;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Any object, root or child, is marked and kept together with its children; Unity's
            // DontDestroyOnLoad works only for root GameObjects and components on them.
            if (go != null) go.keep = true;
        }

        /// <summary>
        /// Copies the original's GameObject with its children and components; fields of the copies
        /// that point inside the original hierarchy point at the matching copies.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null) return (T)original.MemberwiseClone();
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var added = new List<Component>();
            var copy = CloneTree(sourceGo, null, map, added);
            copy.name = sourceGo.name + "(Clone)";
            // The copy's root is always made active, unlike Unity's Instantiate, which keeps the
            // original's active state, so that a copy of an inactive object is inactive there.
            copy.activeSelf = true;
            foreach (var c in added)
            {
                Remap(c, map);
            }
            Host.AwakeNow(added);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> added)
        {
            var go = new GameObject(source.name);
            go.activeSelf = source.activeSelf;
            map[source] = go;
            var rect = (RectTransform)go.transform;
            rect.CopyValues(source.transform);
            rect.SetParent(parent, false);
            map[source.transform] = rect;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                // MemberwiseClone copies every field, private and non-serialized ones too, and
                // Remap then re-points them; Unity's Instantiate carries over only serialized
                // fields, and the rest get their initializer values.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = go;
                clone.destroyed = false;
                clone.started = false;
                go.components.Add(clone);
                Host.Register(clone);
                map[c] = clone;
                added.Add(clone);
            }
            foreach (var child in source.transform.children)
            {
                CloneTree(child.gameObject, rect, map, added);
            }
            return go;
        }

        /// <summary>
        /// Points every field of a copied component that holds an object of the original hierarchy
        /// at its copy; lists, arrays and dictionaries are copied so copies do not share them.
        /// </summary>
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(flags))
                {
                    var value = f.GetValue(c);
                    if (value is Object o)
                    {
                        f.SetValue(c, MapItem(o, map));
                    }
                    else if (value is Array array)
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            copy.SetValue(MapItem(copy.GetValue(i), map), i);
                        }
                        f.SetValue(c, copy);
                    }
                    else if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (var item in list)
                        {
                            copy.Add(MapItem(item, map));
                        }
                        f.SetValue(c, copy);
                    }
                    else if (value is IDictionary dictionary && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(Dictionary<,>))
                    {
                        var copy = (IDictionary)Activator.CreateInstance(value.GetType());
                        foreach (DictionaryEntry entry in dictionary)
                        {
                            copy.Add(entry.Key, MapItem(entry.Value, map));
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        static object MapItem(object item, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (item is Object o && map.TryGetValue(o, out mapped)) return mapped;
            return item;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keep;
        private Transform ownTransform;

        public bool activeSelf { get; internal set; } = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            // Every GameObject gets a RectTransform; in Unity a new GameObject has a plain
            // Transform and only UI objects have a RectTransform.
            ownTransform = AddComponent<RectTransform>();
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes; no OnEnable or OnDisable is sent, unlike Unity, which sends
            // them when activation changes.
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T found) return found;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return transform.GetComponentInParent<T>();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Host.Register(c);
            Host.AwakeNow(new[] { c });
            return c;
        }

        /// <summary>The first live, active GameObject with that name.</summary>
        public static GameObject Find(string name)
        {
            // The name is compared whole, so a name containing '/' is not read as a path of parent
            // and child names the way Unity's GameObject.Find reads it.
            return Host.objects.FirstOrDefault(o => !o.destroyed && o.activeInHierarchy && o.name == name);
        }

        internal bool Kept()
        {
            return keep || (ownTransform.parent != null && ownTransform.parent.gameObject.Kept());
        }
    }

    public class Component : Object
    {
        internal bool started;
        internal MethodInfo updateMethod;
        internal MethodInfo fixedUpdateMethod;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                // Inactive GameObjects are searched too, whereas Unity's GetComponentInParent
                // skips them by default.
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new InvokeEntry { target = this, method = methodName, due = Time.time + time, seq = Host.invokeSeq++ });
        }

        public bool IsInvoking(string methodName)
        {
            return Host.invokes.Any(i => ReferenceEquals(i.target, this) && i.method == methodName);
        }

        public void CancelInvoke(string methodName)
        {
            Host.invokes.RemoveAll(i => ReferenceEquals(i.target, this) && i.method == methodName);
        }

        /// <summary>Runs the routine up to its first yield now; the rest runs in the frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            co.Step();
            if (!co.done) Host.coroutines.Add(co);
            return co;
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            // worldPositionStays is ignored and local values are kept as they are, for the parent
            // setter as well; Unity, when it is true, changes the local values so the world
            // position stays the same.
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        internal virtual void CopyValues(Transform source)
        {
            localPosition = source.localPosition;
            localEulerAngles = source.localEulerAngles;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;

        internal override void CopyValues(Transform source)
        {
            base.CopyValues(source);
            if (source is RectTransform rect) anchoredPosition = rect.anchoredPosition;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waitFor;
        internal long resumeFrame;
        internal float resumeTime;

        internal bool Ready()
        {
            switch (waitFor)
            {
                case null:
                    return Host.frameCount >= resumeFrame;
                case WaitForSeconds _:
                    return Time.time >= resumeTime;
                case Coroutine other:
                    return other.done;
                case AsyncOperation operation:
                    return operation.isDone;
                default:
                    return Host.frameCount >= resumeFrame;
            }
        }

        internal void Step()
        {
            if (!Host.MoveNext(routine))
            {
                done = true;
                return;
            }
            waitFor = routine.Current;
            resumeFrame = Host.frameCount + 1;
            if (waitFor is WaitForSeconds wait) resumeTime = Time.time + wait.seconds;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float deltaTime
        {
            // Always FrameTime (0.02 seconds), unlike Unity, where it is the measured and varying
            // length of the last frame.
            get { return Host.FrameTime; }
        }

        public static float time
        {
            get { return (float)(Host.frameCount * (double)Host.FrameTime); }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android,
        LinuxPlayer,
        WebGLPlayer
    }

    public static class Application
    {
        public static string loadedLevelName;

        public static RuntimePlatform platform
        {
            // Always LinuxPlayer, whatever machine the host runs on, so platform checks in game
            // code take the Linux branch.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>GAME_DATA_DIR if set, else LocalApplicationData/IdleGame; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IdleGame");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Done at the end of the current frame when called inside one, else at once.</summary>
        public static void LoadLevel(string name)
        {
            Host.RequestLoad(name);
        }

        public static void OpenURL(string url)
        {
            // Only prints the URL to standard output, unlike Unity, which opens it in the device's
            // browser or handler app.
            Console.WriteLine("OpenURL: " + url);
        }
    }

    /// <summary>Kept in memory, read lazily from and saved to PlayerPrefs.json under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        var read = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath));
                        foreach (var pair in read)
                        {
                            values[pair.Key] = pair.Value is long number ? (int)number : pair.Value;
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int number ? number : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string text ? text : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.xml (or .txt, .json) beside the program; null when absent.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Any type other than TextAsset gives null, unlike Unity, which loads sprites, clips,
            // prefabs and other assets from Resources.
            if (typeof(T) != typeof(TextAsset)) return null;
            foreach (var extension in new[] { ".xml", ".txt", ".json" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                if (File.Exists(file))
                {
                    return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
                }
            }
            return null;
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so max itself is never returned, unlike Unity's float
            // Range, which includes max.
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Mathf
    {
        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }

        public static float Sqrt(float f)
        {
            return (float)Math.Sqrt(f);
        }

        public static float Atan(float f)
        {
            return (float)Math.Atan(f);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0, 0); }
        }

        public static Vector2 up
        {
            get { return new Vector2(0, 1); }
        }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static Vector2 operator *(Vector2 a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        public static Vector2 operator *(float d, Vector2 a)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        public static bool operator ==(Vector2 a, Vector2 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y;
            return dx * dx + dy * dy < 1e-10f;
        }

        public static bool operator !=(Vector2 a, Vector2 b)
        {
            return !(a == b);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public override bool Equals(object other)
        {
            return other is Vector2 v && x == v.x && y == v.y;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y);
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 up
        {
            get { return new Vector3(0, 1, 0); }
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator *(float d, Vector3 a)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static bool operator ==(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
            return dx * dx + dy * dy + dz * dz < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Vector3 v && x == v.x && y == v.y && z == v.z;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z);
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1, 1); }
        }

        public static Color clear
        {
            get { return new Color(0, 0, 0, 0); }
        }

        public static Color gray
        {
            get { return new Color(0.5f, 0.5f, 0.5f, 1); }
        }

        public static Color black
        {
            get { return new Color(0, 0, 0, 1); }
        }

        public static bool operator ==(Color x, Color y)
        {
            // Channels are compared exactly, unlike Unity's Color ==, which allows a tiny
            // difference as its vector == does.
            return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        }

        public static bool operator !=(Color x, Color y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Color c && this == c;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(r, g, b, a);
        }

        public override string ToString()
        {
            return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
        }
    }

    /// <summary>Writes to standard error.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Console.Error.WriteLine(format, args);
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>Touches and the mouse position are set by the host.</summary>
    public static class Input
    {
        private static List<Touch> touches = new List<Touch>();

        public static Vector3 mousePosition;

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        /// <summary>One finger in that phase at that position; like a device, mirrored into mousePosition.</summary>
        public static void SetTouch(TouchPhase phase, Vector2 position)
        {
            touches.Clear();
            touches.Add(new Touch { phase = phase, position = position });
            mousePosition = position;
        }

        public static void ClearTouches()
        {
            touches.Clear();
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute()
        {
        }

        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Only a flag is set: no sound plays and isPlaying stays true until Stop, whereas in
            // Unity it turns false by itself when a non-looping clip ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>How many times Play was called.</summary>
        public int playCount;

        public bool isPlaying
        {
            // True from the first Play on and never false again, unlike Unity, where isPlaying
            // turns false once the system stops or finishes.
            get { return playCount > 0; }
        }

        public void Play()
        {
            playCount++;
        }
    }

    /// <summary>Keeps parameter values; no state machine runs.</summary>
    public class Animator : Behaviour
    {
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, int> ints = new Dictionary<string, int>();

        /// <summary>Every trigger set, in order (no state machine consumes them).</summary>
        public List<string> triggers = new List<string>();

        /// <summary>The state hash last passed to Play.</summary>
        public int playedState;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            // An unknown name quietly gives false, where Unity also logs a warning that the
            // parameter does not exist.
            return bools.TryGetValue(name, out value) && value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0;
        }

        public void SetInteger(string name, int value)
        {
            ints[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            return ints.TryGetValue(name, out value) ? value : 0;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void Play(int stateNameHash)
        {
            playedState = stateNameHash;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }
    }

    public struct AnimatorStateInfo
    {
        /// <summary>Always false: no state machine runs.</summary>
        public bool IsName(string name)
        {
            return false;
        }
    }

    public class ScriptableObject : Object
    {
    }

    /// <summary>Never run by the stand-in.</summary>
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public int resizeTextMaxSize = 40;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>
        /// Empty: the RectTransform keeps its size, unlike Unity, which resizes the image to its
        /// sprite's native pixel size.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        private Image targetImage;

        /// <summary>The Image on the button's object (added if missing).</summary>
        public Image image
        {
            get
            {
                // An Image is added when the object has none, unlike Unity's Button.image, which
                // only returns the target graphic as an Image (null when there is none) and never
                // adds a component.
                if (targetImage == null) targetImage = GetComponent<Image>() ?? gameObject.AddComponent<Image>();
                return targetImage;
            }
            set { targetImage = value; }
        }
    }

    public class Outline : MonoBehaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private string url;

        public DownloadHandler downloadHandler { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { url = uri };
        }

        /// <summary>Answered in-process by the cloud functions stand-in; done at once.</summary>
        public AsyncOperation Send()
        {
            string body = CloudFunctions.Unreachable ? null : CloudFunctions.Get(url);
            isNetworkError = CloudFunctions.Unreachable;
            isHttpError = !isNetworkError && body == null;
            error = isNetworkError ? "Cannot connect to destination host" : isHttpError ? "HTTP/1.1 404 Not Found" : null;
            downloadHandler = new DownloadHandler { text = body ?? string.Empty };
            return new AsyncOperation { isDone = true };
        }

        /// <summary>Releases the request with its download handler, which can't be read after.</summary>
        public void Dispose()
        {
            downloadHandler = null;
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }
}
