// Stand-in for Unity's player loop (the engine can't be had here): the host (tests, example) drives
// simulated frames with Host.Frame/Run/RunUntil, builds scenes with Host.Build and resets with Host.Reset.
// Also holds the object registry, life-cycle messages, coroutines, Destroy and Instantiate cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> pendingWake = new List<Behaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Action> resetActions = new List<Action>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        static int buildDepth;
        static int fixedPass;
        internal static double clock;
        internal static string pendingLevel;

        public static string LastUrl;
        public static bool QuitRequested;
        internal static event Action FrameStarted;

        // ---- host controls ----

        public static void Build(Action build)
        {
            buildDepth++;
            try { build(); }
            finally { buildDepth--; }
            if (buildDepth > 0) return;
            while (pendingWake.Count > 0)
            {
                Behaviour[] list = pendingWake.ToArray();
                pendingWake.Clear();
                foreach (Behaviour b in list)
                {
                    b.wakePending = false;
                    if (!b.destroyed) Wake(b);
                }
            }
        }

        public static void Frame(float dt = 0.02f)
        {
            if (pendingLevel != null) LoadPendingLevel();

            clock += dt;
            Time.time = (float)clock;
            // smoothDeltaTime is just this frame's dt in this stub, while Unity smooths it over
            // recent frames.
            Time.deltaTime = Time.smoothDeltaTime = dt;
            Time.frameCount++;

            if (FrameStarted != null)
            {
                try { FrameStarted(); }
                catch (Exception e) { LogException(e); }
            }

            foreach (MonoBehaviour b in Behaviours())
                if (Runnable(b) && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }

            // FixedUpdate runs exactly once per simulated frame with the frame's dt, unlike Unity,
            // which runs it zero or more times per frame on its own fixed timestep.
            CallAll("FixedUpdate");
            foreach (Component c in Components())
                if (!c.destroyed && c.go.activeInHierarchy) Guard(() => c.EngineFixedStep(dt));
            fixedPass++;
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.wait is WaitForFixedUpdate && fixedPass > co.yieldFixedPass) Step(co);

            CallAll("Update");
            foreach (Component c in Components())
                if (!c.destroyed && c.go.activeInHierarchy) Guard(() => c.EngineUpdate(dt));
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && Time.frameCount > co.yieldFrame && Ready(co)) Step(co);
            coroutines.RemoveAll(co => co.done);

            // OnGUI is sent once per frame and LateUpdate is never sent in this stub, whereas
            // Unity sends LateUpdate after Update each frame and OnGUI once per GUI event, often
            // several times a frame.
            CallAll("OnGUI");

            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        public static void Run(float seconds, float dt = 0.02f)
        {
            int n = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < n; i++) Frame(dt);
        }

        public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f, float dt = 0.02f)
        {
            double end = clock + maxSeconds - 1e-6;
            while (true)
            {
                if (condition()) return true;
                if (clock >= end) return false;
                Frame(dt);
            }
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
            {
                foreach (Component c in g.components) c.destroyed = true;
                g.destroyed = true;
            }
            objects.Clear();
            pendingWake.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            buildDepth = 0;
            fixedPass = 0;
            pendingLevel = null;
            clock = 0;
            Time.time = Time.deltaTime = Time.smoothDeltaTime = 0f;
            Time.frameCount = 0;
            Resources.Clear();
            PlayerPrefs.DeleteAll();
            SceneManagement.SceneManager.ClearHandlers();
            Application.loadedLevelName = "";
            Application.bundleIdentifier = "com.example.game";
            Application.companyName = "ExampleCompany";
            LastUrl = null;
            QuitRequested = false;
            Random.InitState(12345);
            foreach (Action a in resetActions.ToArray()) a();
        }

        internal static void OnReset(Action a) { resetActions.Add(a); }

        // ---- queries used by other stand-ins ----

        // Live scene objects (not destroyed, not part of a prefab), in creation order.
        internal static List<GameObject> LiveObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject g in objects) if (g.InScene) list.Add(g);
            return list;
        }

        internal static IEnumerable<T> SceneComponents<T>()
        {
            var list = new List<T>();
            foreach (GameObject g in LiveObjects())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is T && !c.destroyed) list.Add((T)(object)c);
            return list;
        }

        static List<Component> Components()
        {
            var list = new List<Component>();
            foreach (GameObject g in LiveObjects()) list.AddRange(g.components);
            return list;
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in LiveObjects())
                foreach (Component c in g.components)
                    if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        static bool Runnable(Behaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && b.go.InScene && b.go.activeInHierarchy;
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Runnable(b)) Call(b, message);
        }

        internal static void CallOnAll(string method, params object[] args)
        {
            foreach (GameObject g in LiveObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour) || c.destroyed) continue;
                    MethodInfo m = FindMethod(c.GetType(), method);
                    if (m != null) Invoke(c, m, m.GetParameters().Length == 0 ? null : args);
                }
            }
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (byName.TryGetValue(name, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition
                        && (found == null || m.GetParameters().Length < found.GetParameters().Length))
                        found = m;
            byName[name] = found;
            return found;
        }

        static void Call(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m != null && m.GetParameters().Length == 0) Invoke(c, m, null);
        }

        internal static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(c, args);
                if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { LogException(e); }
            catch (TargetParameterCountException e) { LogException(e); }
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { LogException(e); }
        }

        static void LogException(Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

        // ---- life cycle ----

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour) Wake((Behaviour)c);
        }

        // Awake (once) then OnEnable, if the object is an active scene object; deferred inside Build.
        static void Wake(Behaviour b)
        {
            if (!b.go.InScene || !b.go.activeInHierarchy) return;
            if (buildDepth > 0)
            {
                if (!b.wakePending) { b.wakePending = true; pendingWake.Add(b); }
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.enableCalled && !b.destroyed && b.go.activeInHierarchy)
            {
                b.enableCalled = true;
                Call(b, "OnEnable");
            }
        }

        static void Disable(Behaviour b)
        {
            if (!b.enableCalled) return;
            b.enableCalled = false;
            Call(b, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour) || b.go == null) return;
            if (b.enabled) Wake(b);
            else Disable(b);
        }

        // The object's activeInHierarchy flipped (SetActive or SetParent): its subtree follows.
        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            if (g.InScene)
                foreach (Component c in g.components.ToArray())
                {
                    var b = c as MonoBehaviour;
                    if (b == null || b.destroyed) continue;
                    if (nowActive) Wake(b);
                    else
                    {
                        Disable(b);
                        StopCoroutines(b, null, null);
                    }
                }
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.active) ActivationChanged(child.gameObject, nowActive);
        }

        // Null public List/array/[Serializable] fields start as empty instances, as Unity's serializer leaves them.
        internal static void FillSerializedDefaults(object target) { FillSerializedDefaults(target, 0); }
        static void FillSerializedDefaults(object target, int depth)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in FieldsOf(target.GetType()))
            {
                if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.GetValue(target) != null) continue;
                // Only public fields are filled here, while Unity's serializer also initializes
                // private fields marked with SerializeField.
                if (!f.IsPublic) continue;
                Type t = f.FieldType;
                object v = null;
                if (t.IsArray && t.GetArrayRank() == 1) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                else if (IsSerializableClass(t) && !t.IsAbstract)
                {
                    v = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                        ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                    FillSerializedDefaults(v, depth + 1);
                }
                if (v != null) f.SetValue(target, v);
            }
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType && t != typeof(string)
                && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        // Instance fields declared below the engine's own base classes (script and module fields).
        static FieldInfo[] FieldsOf(Type type)
        {
            FieldInfo[] result;
            if (fields.TryGetValue(type, out result)) return result;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return fields[type] = list.ToArray();
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.go.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static bool Ready(Coroutine co)
        {
            object w = co.wait;
            if (w is WaitForFixedUpdate) return false;
            if (w is WaitForSeconds) return clock + 1e-6 >= co.resumeAt;
            if (w is CustomYieldInstruction)
            {
                try { return !((CustomYieldInstruction)w).keepWaiting; }
                catch (Exception e) { LogException(e); co.done = true; return false; }
            }
            // Any other yielded value resumes on the next frame here, including a Coroutine,
            // unlike Unity, which waits for a yielded Coroutine to finish first.
            return true;
        }

        static void Step(Coroutine co)
        {
            if (co.done) return;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more || co.done)
            {
                co.done = true;
                return;
            }
            object y = co.routine.Current;
            co.yieldFrame = Time.frameCount;
            co.yieldFixedPass = fixedPass;
            if (y is WaitForSeconds) co.resumeAt = clock + ((WaitForSeconds)y).seconds;
            co.wait = y;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Coroutine which, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)owner && (which == null || co == which) && (routine == null || co.routine == routine))
                    co.done = true;
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object o)
        {
            if (o == null) return;
            if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject) DestroyObject((GameObject)o);
            else if (o is Component) DestroyComponent((Component)o);
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            var b = c as MonoBehaviour;
            if (b != null)
            {
                Disable(b);
                if (b.awoken) Call(b, "OnDestroy");
                StopCoroutines(b, null, null);
            }
            c.go.components.Remove(c);
            c.destroyed = true;
        }

        static void DestroyObject(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Component c in g.components.ToArray())
            {
                var b = c as MonoBehaviour;
                if (b == null || b.destroyed) continue;
                Disable(b);
                if (b.awoken) Call(b, "OnDestroy");
                StopCoroutines(b, null, null);
            }
            foreach (Transform child in g.transform.children.ToArray()) DestroyObject(child.gameObject);
            Transform t = g.transform;
            if (t.parentT != null) t.parentT.children.Remove(t);
            t.parentT = null;
            foreach (Component c in g.components) c.destroyed = true;
            g.destroyed = true;
            objects.Remove(g);
        }

        // ---- level loading ----

        static void LoadPendingLevel()
        {
            string level = pendingLevel;
            pendingLevel = null;
            foreach (GameObject g in LiveObjects())
                if (!g.destroyed && g.transform.parentT == null && !g.dontDestroy) DestroyObject(g);
            Application.loadedLevelName = level;
            Build(() => SceneManagement.SceneManager.RaiseLoaded(new SceneManagement.Scene(level)));
        }

        // ---- instantiate ----

        internal static GameObject Clone(GameObject original, Vector3 pos, Quaternion rot, Action<GameObject> beforeAwake)
        {
            return (GameObject)CloneObject(original, pos, rot, beforeAwake);
        }

        internal static Object CloneObject(Object original, Vector3? pos, Quaternion? rot, Action<GameObject> beforeAwake)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = null;
            Build(() =>
            {
                var pairs = new List<Component>();
                clone = CloneTree(src, null, map, pairs);
                clone.name = src.name + "(Clone)";
                clone.transform.position = pos ?? src.transform.position;
                clone.transform.rotation = rot ?? src.transform.rotation;
                foreach (Component c in pairs)
                {
                    object nc = map[c];
                    // Every declared instance field is copied here, private and NonSerialized ones
                    // included, unlike Unity's Instantiate, which copies only serialized fields
                    // and leaves the rest at their constructor values.
                    foreach (FieldInfo f in FieldsOf(c.GetType())) f.SetValue(nc, CopyValue(f.GetValue(c), map));
                }
                foreach (Component c in pairs) ComponentAdded((Component)map[c]);
                if (beforeAwake != null) beforeAwake(clone);
            });
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map, List<Component> pairs)
        {
            var g = new GameObject(s.name);
            map[s] = g;
            g.tag = s.tag;
            g.layer = s.layer;
            g.active = s.active;
            Transform st = s.transform, t = g.transform;
            if (st.GetType() != typeof(Transform))
                t = Transform.Replace(t, (Transform)Activator.CreateInstance(st.GetType(), true));
            map[st] = t;
            t.lp = st.lp;
            t.lr = st.lr;
            t.localScale = st.localScale;
            if (st is RectTransform) ((RectTransform)t).sizeDelta = ((RectTransform)st).sizeDelta;
            if (parent != null)
            {
                t.parentT = parent;
                parent.children.Add(t);
            }
            foreach (Component c in s.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = g;
                if (c is Behaviour) ((Behaviour)nc).isEnabled = ((Behaviour)c).isEnabled;
                g.components.Add(nc);
                map[c] = nc;
                pairs.Add(c);
            }
            foreach (Transform child in st.children) CloneTree(child.gameObject, t, map, pairs);
            return g;
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object r;
            if (v is Object) return map.TryGetValue(v, out r) ? r : v;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (map.TryGetValue(v, out r)) return r;
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                var a = (Array)v;
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object e in (IList)v) nl.Add(CopyValue(e, map));
                return nl;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                map[v] = nd;
                foreach (DictionaryEntry e in (IDictionary)v) nd[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                return nd;
            }
            // Other reference objects, [Serializable] class instances included, are shared with
            // the original here, while Unity's Instantiate gives the clone its own copy of
            // serialized class fields.
            return v;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object wait;
        internal int yieldFrame, yieldFixedPass;
        internal double resumeAt;
    }

    // A yield instruction that holds the coroutine while keepWaiting is true (WWW derives from it).
    public abstract class CustomYieldInstruction
    {
        /// <summary>
        /// The class implements nothing here, unlike Unity, where CustomYieldInstruction implements
        /// IEnumerator and keepWaiting drives its MoveNext.
        /// </summary>
        public abstract bool keepWaiting { get; }
    }
}
