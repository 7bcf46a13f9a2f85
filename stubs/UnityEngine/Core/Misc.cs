// Stand-in for small Unity engine services (the engine can't be had here): Application, SceneManagement,
// UnityAction<T0,T1>, Resources (a name -> asset registry filled by the host), Debug (console output),
// PlayerPrefs (in memory), UnityEngine.Random (seeded System.Random), attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Unity also has Additive; only Single exists here.
    /// </summary>
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name { get { return sceneName ?? ""; } }
    }

    public static class SceneManager
    {
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void ClearHandlers() { sceneLoaded = null; }

        internal static void RaiseLoaded(Scene scene)
        {
            if (sceneLoaded == null) return;
            foreach (Delegate d in sceneLoaded.GetInvocationList())
            {
                try { ((UnityEngine.Events.UnityAction<Scene, LoadSceneMode>)d)(scene, LoadSceneMode.Single); }
                catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
            }
        }
    }
}

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// These are fixed, writable values here; in Unity they come from the player settings and
        /// are read-only.
        /// </summary>
        public static string bundleIdentifier = "com.example.game";
        public static string companyName = "ExampleCompany";

        // Takes effect at the start of the next frame.
        public static void LoadLevel(string name) { Host.pendingLevel = name; }

        public static void OpenURL(string url)
        {
            // Unity opens the URL; this only records it in Host.LastUrl and prints it.
            Host.LastUrl = url;
            Console.WriteLine("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
            Console.WriteLine("Application.Quit");
        }

        public static string temporaryCachePath
        {
            get
            {
                // Unity returns a per-platform cache folder; this builds one under the system temp
                // folder and creates it on every read.
                string p = Path.Combine(Path.GetTempPath(), "UnityStandIn", companyName, bundleIdentifier);
                Directory.CreateDirectory(p);
                return p;
            }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // Host-facing: makes `asset` loadable by name. A GameObject (with its hierarchy) leaves the scene.
        public static void Register(string name, Object asset)
        {
            var g = asset as GameObject;
            if (g != null)
            {
                Transform t = g.transform;
                if (t.parentT != null) t.parentT.children.Remove(t);
                t.parentT = null;
                g.asset = true;
                g.active = true;
                foreach (MonoBehaviour b in g.GetComponentsInChildren<MonoBehaviour>(true))
                    Host.StopCoroutines(b, null, null);
            }
            assets[name] = asset;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            Object o;
            if (assets.TryGetValue(path, out o) && type.IsInstanceOfType(o) && o) return o;
            // Unity returns null for a missing asset; here an unregistered Sprite path gives new
            // Sprite(path) instead.
            if (type == typeof(Sprite)) return new Sprite(path);
            return null;
        }

        internal static void Clear() { assets.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(Text(message)); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }
        public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }

        // Drawing exists only in the editor's scene view; nothing to show here.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed makes every run repeat the same sequence; Unity starts from a random
        /// seed.
        /// </summary>
        static System.Random rng = new System.Random(12345);

        public static void InitState(int seed) { rng = new System.Random(seed); }
        // Max exclusive; returns min when the range is empty.
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        // Max inclusive.
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static float value { get { return (float)(rng.Next(0, (1 << 24) + 1) / (double)(1 << 24)); } }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
