// Stand-in for the Unity engine's player loop (not Unity itself): frames, scaled time, coroutines,
// scene loads, input, PlayerPrefs kept in a file, and the few static services the scripts call.
// Engine holds what the host drives it by: register a scene, run a frame, press a key, report a
// contact, and keep a prefab as an asset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string loaded, pending;
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static double clock;
        static int frame;

        public static bool Quitting { get; internal set; }

        public static void Register(string scene, Action build) => scenes[scene] = build;
        public static void Press(KeyCode key) => pressed.Add(key);

        // A prefab is an asset: it is never run and never found, only copied by Instantiate.
        public static void Asset(GameObject prefab) => roots.Remove(prefab);

        public static void Contact(GameObject trigger, Collider other)
        {
            foreach (Component c in trigger.comps.ToArray()) Send(c, "OnTriggerEnter", other);
        }

        // One frame of 0.02 s: Start, Update, then the coroutines that are due; a scene load waits
        // for the end of the frame.
        public static void Frame()
        {
            frame++;
            clock += Time.deltaTime;
            down = pressed;
            pressed = new HashSet<KeyCode>();
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (MonoBehaviour b in Behaviours())
                if (b.started) Send(b, "Update");
            foreach (Routine r in routines.ToArray())
                if ((object)r.owner != null && !r.owner.gameObject) routines.Remove(r);
                else if (routines.Contains(r) && frame > r.frame && clock >= r.due) Step(r);
            down.Clear();
            Debug.EndFrame();
            if (pending == null) return;
            foreach (GameObject g in roots.ToArray()) Kill(g);
            loaded = pending;
            pending = null;
            scenes[loaded]();
        }

        static List<MonoBehaviour> Behaviours() =>
            Active().SelectMany(g => g.comps).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        internal static IEnumerable<GameObject> Active() => roots.ToArray().SelectMany(Tree);

        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            if (!g.activeSelf) yield break;
            yield return g;
            foreach (Transform k in g.transform.kids.ToArray())
                foreach (GameObject d in Tree(k.gameObject)) yield return d;
        }

        internal static void Kill(Object o)
        {
            if (o is GameObject g)
            {
                foreach (Transform k in g.transform.kids.ToArray()) Kill(k.gameObject);
                if (g.transform.parentTransform == null) roots.Remove(g); else g.transform.parentTransform.kids.Remove(g.transform);
                foreach (Component c in g.comps) c.destroyed = true;
            }
            o.destroyed = true;
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        // An exception in a script is printed and the frame goes on.
        static void Report(Exception e) =>
            Debug.Log(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double due;
            public int frame;
        }

        // A coroutine runs to its first yield at once; then WaitForSeconds counts scaled time and
        // anything else waits one frame.
        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            bool more = false;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Report(e); }
            if (!more) { routines.Remove(r); return; }
            r.frame = frame;
            r.due = clock + (r.body.Current is WaitForSeconds w ? w.seconds - 1e-4 : 0);
        }

        internal static void StopAll(MonoBehaviour owner) => routines.RemoveAll(r => ReferenceEquals(r.owner, owner));

        internal static IEnumerator After(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Every frame here lasts a fixed 0.02 s times the time scale; in Unity deltaTime is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
    }

    // Like the console's Collapse: a message logged in this frame or the one before is not printed again.
    public static class Debug
    {
        static HashSet<string> before = new HashSet<string>(), now = new HashSet<string>();

        public static void Log(object message)
        {
            string text = "" + message;
            // A message repeated from this frame or the last one is not printed here; Unity's
            // Debug.Log records every call, and only the console view collapses the repeats.
            if (now.Add(text) && !before.Contains(text)) Console.WriteLine(text);
        }

        internal static void EndFrame()
        {
            before = now;
            now = new HashSet<string>();
        }
    }

    public static class Application
    {
        /// <summary>
        /// Only logs the address; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Open URL: " + url);
        public static void Quit() => Engine.Quitting = true;
    }

    public static class Screen
    {
        /// <summary>
        /// Only stored here; in Unity it sets when the screen may dim.
        /// </summary>
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public class HideInInspector : Attribute { }

    // Kept in PlayerPrefs.txt in the working folder, one "key, type, value" line a key.
    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.txt";
        static Dictionary<string, object> data;

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (System.IO.File.Exists(File))
                    foreach (string[] p in System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')))
                        data[p[0]] = p[1] == "int" ? int.Parse(p[2]) : p[1] == "float" ? float.Parse(p[2], CultureInfo.InvariantCulture) : p[2];
                return data;
            }
        }

        public static int GetInt(string key) => Data.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key) => Data.TryGetValue(key, out object v) && v is float f ? f : 0;
        public static string GetString(string key) => Data.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            Data.Clear();
            Save();
        }

        static void Set(string key, object value)
        {
            Data[key] = value;
            Save();
        }

        /// <summary>
        /// Every Set and DeleteAll rewrites the whole file at once; Unity keeps changes in memory
        /// and writes them on PlayerPrefs.Save or on quitting.
        /// </summary>
        static void Save() => System.IO.File.WriteAllLines(File, Data.Select(p =>
            p.Key + "\t" + (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public GameObject[] GetRootGameObjects() => Engine.roots.ToArray();
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.loaded };
    }
}
