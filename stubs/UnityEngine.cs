// Stand-in for the Unity engine: only the members the game calls, and Engine.Run, the host's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace SimpleFramework.Manager { }

namespace UnityEngine
{
    public class Object
    {
        public string name;
        /// <summary>
        /// This stub marks only GameObjects and ignores a component passed in, whereas Unity keeps
        /// that component's whole GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { if (target is GameObject kept) kept.kept = true; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Transform : Component { public Transform parent; }

    public class MonoBehaviour : Component
    {
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> running = new();
        public void StartCoroutine(IEnumerator routine) { if (routine.MoveNext()) running.Add((this, routine)); }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new();
        internal bool kept;
        readonly List<MonoBehaviour> components = new();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) { this.name = name; transform = new Transform { gameObject = this }; all.Add(this); }
        /// <summary>
        /// In this stub a name matches only as a whole, while Unity also reads a name containing
        /// '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeSelf);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// In this stub a message with no receiving method is dropped silently, whereas Unity's
        /// default logs an error for it.
        /// </summary>
        public void SendMessage(string methodName, object value = null) { foreach (var c in components.ToList()) Call(c, methodName, value); }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Call(component, "Awake", null);
            Engine.starting.Add(component);
            return component;
        }

        internal static void Call(MonoBehaviour target, string methodName, object value)
        {
            var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    // The host: runs frames (pending Starts, then coroutines whose wait is over) until the condition holds or time runs out.
    public static class Engine
    {
        internal static readonly List<MonoBehaviour> starting = new();

        public static bool Run(double seconds, Func<bool> until = null)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (until == null || !until())
            {
                if (DateTime.Now >= end) return false;
                foreach (var b in starting.ToList()) { starting.Remove(b); if (GameObject.all.Contains(b.gameObject)) GameObject.Call(b, "Start", null); }
                foreach (var c in MonoBehaviour.running.ToList())
                    if (!GameObject.all.Contains(c.owner.gameObject) || ((c.routine.Current as YieldInstruction)?.Done ?? true) && !c.routine.MoveNext())
                        MonoBehaviour.running.Remove(c);
                Thread.Sleep(10);
            }
            return true;
        }

        public static void Reset() { GameObject.all.Clear(); starting.Clear(); MonoBehaviour.running.Clear(); Application.loadedLevelName = null; }
    }

    public class YieldInstruction { internal virtual bool Done => true; }

    public class WaitForSeconds : YieldInstruction
    {
        readonly DateTime end;
        public WaitForSeconds(float seconds) => end = DateTime.Now.AddSeconds(seconds);
        internal override bool Done => DateTime.Now >= end;
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new();
        public void AddField(string fieldName, string value) => fields.Add(new(fieldName, value));
        public void AddField(string fieldName, int value) => AddField(fieldName, value.ToString());
    }

    // A real HTTP form POST.
    public class WWW : YieldInstruction
    {
        static readonly HttpClient client = new();
        readonly Task<string> request;
        public WWW(string url, WWWForm form) => request = Post(url, form);
        public bool isDone => request.IsCompleted;
        public string error { get; private set; }
        public string text => request.Result;
        internal override bool Done => isDone;

        async Task<string> Post(string url, WWWForm form)
        {
            try
            {
                var response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception e) { error = e.Message; return ""; }
        }
    }

    public enum SystemLanguage { English }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        /// <summary>
        /// This stub gives the assembly's version, not the app version that Unity reports from its
        /// player settings.
        /// </summary>
        public static string version => typeof(Application).Assembly.GetName().Version.ToString();
        public static NetworkReachability internetReachability => NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        // Drops every object not kept by DontDestroyOnLoad; the new scene's objects are the host's to build.
        public static void LoadLevel(string name) { GameObject.all.RemoveAll(g => !g.kept); loadedLevelName = name; }
    }

    /// <summary>
    /// These sizes are fixed in this stub, while Unity reports the actual screen.
    /// </summary>
    public static class Screen { public static int width = 1280, height = 720; }
    /// <summary>
    /// Unity reports the device's memory in MB, while this stub gives the memory available to the
    /// .NET garbage collector, with the bytes shifted right by 20 into MB.
    /// </summary>
    public static class SystemInfo { public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); }
    public static class Debug { public static void Log(object message) => Console.WriteLine(message); public static void LogError(object message) => Console.Error.WriteLine(message); }
    public class TextAsset : Object { public string text; }
    /// <summary>
    /// In this stub a missing file throws, whereas Unity returns null for a resource it cannot
    /// find.
    /// </summary>
    public static class Resources { public static Object Load(string path) => new TextAsset { text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt")) }; }
}
