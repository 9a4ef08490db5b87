// Stand-in for the Unity engine (player loop, coroutines, destroy, Instantiate cloning, time, input, log), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's handle on the engine: reset, frame stepping, prefabs, the scene's objects and the log.</summary>
    public static class Engine
    {
        internal static List<GameObject> gameObjects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
        internal static Scene activeScene = new Scene(0, -1, "");
        internal const int keptScene = -1;
        internal static int phase;   // 0 between frames, 1 in a frame, 2 at its end

        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly MethodInfo memberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>Raised each Step after the coroutines and before LateUpdate.</summary>
        public static event Action FrameUpdate;

        private static readonly List<Action> answers = new List<Action>();

        /// <summary>
        /// For the plug-in stand-ins that answer a call later: runs the action at the next
        /// FrameUpdate point, after the FrameUpdate handlers. Reset drops the ones not run yet.
        /// </summary>
        public static void Later(Action answer)
        {
            answers.Add(answer);
        }

        /// <summary>Set by Application.Quit.</summary>
        public static bool quitRequested;

        /// <summary>Every Debug.Log, LogWarning, LogError and LogException line, in order.</summary>
        public static List<string> log = new List<string>();

        public static void Reset()
        {
            // The old game quits first, so its scripts get OnDisable/OnDestroy as on an app quit.
            foreach (GameObject g in new List<GameObject>(gameObjects))
            {
                if (!g.destroyed && !g.IsAsset && g.transform.parentT == null) DestroyNow(g);
            }
            foreach (GameObject g in gameObjects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            foreach (Coroutine c in coroutines) c.done = true;
            gameObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            FrameUpdate = null;
            answers.Clear();
            quitRequested = false;
            log.Clear();
            phase = 0;
            activeScene = new Scene(0, -1, "");
            SceneManager.Reset();
            Resources.Reset();
            Input.keys.Clear();
            Time.Reset();
            Random.rng = new System.Random(1);
            PlayerPrefs.loadedFrom = null;
        }

        /// <summary>One frame: scene loads, Start, Update, coroutines, FrameUpdate, LateUpdate, end-of-frame coroutines, destroys.</summary>
        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            phase = 1;
            try
            {
                SceneManager.Process();
                bool any = true;
                while (any)
                {
                    any = false;
                    foreach (MonoBehaviour mb in behaviours.ToArray())
                    {
                        if (mb.destroyed || !mb.enabledState || mb.started) continue;
                        mb.started = any = true;
                        if (Send(mb, "Start") is IEnumerator routine && !mb.destroyed) StartRoutine(mb, routine, null);
                    }
                }
                Broadcast("Update");
                RunCoroutines(false);
                if (FrameUpdate != null) Raise(FrameUpdate);
                Action[] due = answers.ToArray();
                answers.Clear();
                foreach (Action answer in due) Raise(answer);
                Broadcast("LateUpdate");
                phase = 2;
                RunCoroutines(true);
                ProcessDestroys();
                behaviours.RemoveAll(b => b.destroyed);
                gameObjects.RemoveAll(g => g.destroyed);
            }
            finally
            {
                phase = 0;
            }
        }

        /// <summary>A prefab asset: in no scene and given no lifecycle calls; objects parented under it are assets too.</summary>
        public static GameObject NewPrefab(string name)
        {
            GameObject g = new GameObject(name);
            g.asset = true;
            return g;
        }

        /// <summary>Every live game object that is not an asset.</summary>
        public static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject g in gameObjects.ToArray())
            {
                if (!g.destroyed && !g.IsAsset) yield return g;
            }
        }

        /// <summary>Calls each handler; one that throws is logged and the others still run.</summary>
        internal static void Raise(Delegate handlers, params object[] args)
        {
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try { d.DynamicInvoke(args.Length == 0 ? null : args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.enabledState && mb.started) Send(mb, message);
            }
        }

        /// <summary>Calls a message method (any visibility, declared anywhere up the class chain) if the object has it.</summary>
        internal static object Send(Object target, string message, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), message, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args.Length == 0 ? null : args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            (Type, string, int) key = (type, name, argCount);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition) { found = m; break; }
                }
            }
            methods[key] = found;
            return found;
        }

        /// <summary>The object then its descendants, depth first.</summary>
        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform c in root.transform.children.ToArray())
            {
                foreach (GameObject g in Tree(c.go)) yield return g;
            }
        }

        internal static IEnumerable<Object> FindLive(Type type)
        {
            foreach (GameObject g in gameObjects.ToArray())
            {
                if (!g.Live) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
                }
            }
        }

        /// <summary>Brings Awake/OnEnable/OnDisable up to date on the object's tree after an activation or parent change.</summary>
        internal static void Sync(GameObject root)
        {
            if (root.destroyed || root.IsAsset) return;
            foreach (GameObject g in Tree(root))
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.destroyed) mb.SyncState(g.activeInHierarchy);
                }
            }
        }

        private static void ProcessDestroys()
        {
            while (true)
            {
                List<Object> due = new List<Object>();
                destroyQueue.RemoveAll(p =>
                {
                    if (p.Key > Time.time) return false;
                    due.Add(p.Value);
                    return true;
                });
                if (due.Count == 0) return;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        /// <summary>OnDisable and OnDestroy, then the object (and its children) compare equal to null.</summary>
        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (o is GameObject root)
            {
                List<GameObject> tree = new List<GameObject>(Tree(root));
                List<MonoBehaviour> scripts = new List<MonoBehaviour>();
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components) { if (c is MonoBehaviour mb) scripts.Add(mb); }
                }
                foreach (MonoBehaviour mb in scripts) Disable(mb);
                foreach (MonoBehaviour mb in scripts) { if (mb.awoken && !mb.destroyed) Send(mb, "OnDestroy"); }
                if (root.transform.parentT != null) root.transform.parentT.children.Remove(root.transform);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
                return;
            }
            if (o is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                comp.go.components.Remove(comp);
            }
            o.destroyed = true;
        }

        private static void Disable(MonoBehaviour mb)
        {
            StopCoroutines(mb, null);
            if (!mb.enabledState || mb.destroyed) return;
            mb.enabledState = false;
            Send(mb, "OnDisable");
        }

        // ---- coroutines ----

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (Object.IsNull(owner) || !owner.go.activeInHierarchy || owner.go.IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + (Object.IsNull(owner) ? "null" : owner.name) + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)owner && (match == null || match(c))) c.done = true;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.endOfFrame != endOfFrame || Time.frameCount < co.resumeFrame || !Ready(co.wait, co.until)) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static bool Ready(object wait, float until)
        {
            if (wait is WaitForSeconds) return Time.time >= until;
            if (wait is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= until;
            if (wait is Coroutine c) return c.done;
            if (wait is AsyncOperation op) return op.isDone;
            if (wait is WaitUntil wu) return wu.predicate();
            return true;
        }

        /// <summary>Runs the routine to its next yield; a yielded IEnumerator runs nested inside it.</summary>
        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true;
                    // As in Unity, a routine waiting for this one goes on at once.
                    foreach (Coroutine waiting in coroutines.ToArray())
                    {
                        if (waiting.wait == co && !waiting.done && waiting.resumeFrame <= Time.frameCount) Advance(waiting);
                    }
                    return;
                }
                object y = top.Current;
                if (y is IEnumerator inner)
                {
                    co.stack.Push(inner);
                    continue;
                }
                co.wait = y;
                co.endOfFrame = y is WaitForEndOfFrame;
                co.resumeFrame = co.endOfFrame && phase == 1 ? Time.frameCount : Time.frameCount + 1;
                if (y is WaitForSeconds ws) co.until = Time.time + ws.seconds;
                if (y is WaitForSecondsRealtime wr) co.until = Time.realtimeSinceStartup + wr.waitTime;
                return;
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation, bool worldPositionStays)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject srcRoot = original as GameObject ?? (original as Component)?.go;
            if (srcRoot == null)
            {
                Object copy = original.RawClone();
                map[original] = copy;
                RemapFields(copy, map);
                copy.ResetClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            List<Object> clones = new List<Object>();
            CollectClones(srcRoot, map, clones);
            foreach (Object c in clones) RemapFields(c, map);
            foreach (Object c in clones) c.ResetClone();
            GameObject root = (GameObject)map[srcRoot];
            Transform t = root.transform;
            Transform src = srcRoot.transform;
            t.parentT = null;
            root.scene = activeScene.handle;
            root.name = srcRoot.name + "(Clone)";
            if (parent == null || worldPositionStays)
            {
                Vector3 scale = src.lossyScale;
                t.Relink(parent);
                t.position = src.position;
                t.rotation = src.rotation;
                if (parent != null) t.localSc = Vector3.Scale(scale, Inverse(parent.lossyScale));
            }
            else
            {
                t.Relink(parent);
            }
            if (setPose)
            {
                t.position = position;
                t.rotation = rotation;
            }
            Sync(root);
            return (Object)map[original];
        }

        private static Vector3 Inverse(Vector3 v)
        {
            return new Vector3(v.x == 0f ? 0f : 1f / v.x, v.y == 0f ? 0f : 1f / v.y, v.z == 0f ? 0f : 1f / v.z);
        }

        private static void CollectClones(GameObject g, Dictionary<object, object> map, List<Object> clones)
        {
            Object copy = g.RawClone();
            map[g] = copy;
            clones.Add(copy);
            foreach (Component c in g.components)
            {
                Object cc = c.RawClone();
                map[c] = cc;
                clones.Add(cc);
            }
            foreach (Transform child in g.transform.children) CollectClones(child.go, map, clones);
        }

        private static FieldInfo[] FieldsOf(Type type)
        {
            if (fields.TryGetValue(type, out FieldInfo[] found)) return found;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || ft.IsPointer) continue;
                    if (ft.IsValueType && ft.Namespace == "UnityEngine") continue;
                    list.Add(f);
                }
            }
            fields[type] = found = list.ToArray();
            return found;
        }

        /// <summary>Points the object's references into the cloned tree at their clones, copying arrays, lists, dictionaries and serializable classes.</summary>
        private static void RemapFields(object obj, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in FieldsOf(obj.GetType()))
            {
                object v = f.GetValue(obj);
                if (v == null) continue;
                object n;
                if (f.FieldType.IsValueType)
                {
                    if (FieldsOf(f.FieldType).Length == 0) continue;
                    RemapFields(v, map);   // v is a boxed copy
                    n = v;
                }
                else
                {
                    n = Remap(v, map);
                    if (ReferenceEquals(n, v)) continue;
                }
                f.SetValue(obj, n);
            }
        }

        private static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v is Type || v is MemberInfo) return v;
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Object) return v;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array na = (Array)a.Clone();
                map[v] = na;
                Type et = t.GetElementType();
                if (et.IsPrimitive || et.IsEnum || et == typeof(string)) return na;
                for (int i = 0; i < na.Length; i++)
                {
                    object e = na.GetValue(i);
                    if (e == null) continue;
                    if (et.IsValueType) RemapFields(e, map);
                    else e = Remap(e, map);
                    na.SetValue(e, i);
                }
                return na;
            }
            if (v is Delegate d)
            {
                Delegate[] calls = d.GetInvocationList();
                bool changed = false;
                for (int i = 0; i < calls.Length; i++)
                {
                    if (calls[i].Target is Object target && map.TryGetValue(target, out object nt))
                    {
                        calls[i] = Delegate.CreateDelegate(t, nt, calls[i].Method);
                        changed = true;
                    }
                }
                return changed ? Delegate.Combine(calls) : d;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object e in (IList)v) nl.Add(Remap(e, map));
                return nl;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary nd = (IDictionary)Activator.CreateInstance(t);
                map[v] = nd;
                foreach (DictionaryEntry e in (IDictionary)v) nd[Remap(e.Key, map)] = Remap(e.Value, map);
                return nd;
            }
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"))
            {
                object copy = memberwiseClone.Invoke(v, null);
                map[v] = copy;
                RemapFields(copy, map);
                return copy;
            }
            return v;
        }
    }

    /// <summary>A running coroutine; yield it to wait for it to finish.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object wait;
        internal bool endOfFrame;
        internal int resumeFrame;
        internal float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            this.owner = owner;
            this.root = root;
            this.methodName = methodName;
            stack.Push(root);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    /// <summary>A scene load in progress (or an already finished operation).</summary>
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Not capped in this stub. Unity limits deltaTime by Time.maximumDeltaTime, which defaults
        /// to a third of a second.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Moves only by the delta passed to Engine.Step here. In Unity it follows the wall clock,
        /// so it keeps running while a frame stalls.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// A fixed value in this stub; Unity returns the version set in the player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }

        /// <summary>A field, so that a test can take the network away.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Unity builds this path per platform from the company and product names. This stub uses a
        /// "Game" folder under local application data, or under the current directory when that
        /// folder path is empty.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string home = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return System.IO.Path.Combine(home.Length > 0 ? home : Environment.CurrentDirectory, "Game");
            }
        }

        /// <summary>Sends OnApplicationQuit to the live scripts and sets Engine.quitRequested.</summary>
        public static void Quit()
        {
            // Unity ends the player in a build. This stub keeps running and only sets the flag and
            // sends OnApplicationQuit, so scripts get no OnDisable or OnDestroy from a quit.
            if (Engine.quitRequested) return;
            Engine.quitRequested = true;
            foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
            {
                if (!mb.destroyed && mb.awoken) Engine.Send(mb, "OnApplicationQuit");
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub. Unity reports the current size of the window or
        /// screen.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
    }

    /// <summary>Keys the host or a test presses; GetKeyDown holds during the one Step after the change.</summary>
    public static class Input
    {
        internal struct KeyState { public bool down; public int changedFrame; public bool pressedThen; }

        internal static readonly Dictionary<KeyCode, KeyState> keys = new Dictionary<KeyCode, KeyState>();

        public static void SetKey(KeyCode key, bool down)
        {
            keys.TryGetValue(key, out KeyState s);
            if (s.down == down) return;
            int frame = Time.frameCount + 1;
            if (s.changedFrame != frame) s.pressedThen = false;
            s.changedFrame = frame;
            s.down = down;
            if (down) s.pressedThen = true;
            keys[key] = s;
        }

        public static bool GetKey(KeyCode key) { return keys.TryGetValue(key, out KeyState s) && s.down; }
        public static bool GetKeyDown(KeyCode key) { return keys.TryGetValue(key, out KeyState s) && s.changedFrame == Time.frameCount && s.pressedThen; }
    }

    /// <summary>Each line goes to Engine.log and to standard error (standard output is the host's screen).</summary>
    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }

        public static void LogException(Exception exception)
        {
            Write("Exception: ", exception.GetType().Name + ": " + exception.Message);
            Console.Error.WriteLine(exception);
        }

        private static void Write(string level, object message)
        {
            string line = level + (message == null ? "Null" : message.ToString());
            Engine.log.Add(line);
            Console.Error.WriteLine(line);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly int handle;

        internal Scene(int handle, int buildIndex, string name)
        {
            this.handle = handle;
            this.buildIndex = buildIndex;
            this.name = name;
        }

        public int buildIndex { get; }
        public string name { get; }
    }

    /// <summary>Scenes are built by the host's registered builders; a load happens at a following Engine.Step.</summary>
    public static class SceneManager
    {
        private static readonly Dictionary<int, KeyValuePair<string, Action>> builders = new Dictionary<int, KeyValuePair<string, Action>>();
        private static readonly Queue<KeyValuePair<int, AsyncOperation>> loads = new Queue<KeyValuePair<int, AsyncOperation>>();
        private static int nextHandle = 1;

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The host's builder of the scene with this build index.</summary>
        public static void Register(int buildIndex, string name, Action build)
        {
            builders[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (!builders.ContainsKey(sceneBuildIndex))
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            loads.Enqueue(new KeyValuePair<int, AsyncOperation>(sceneBuildIndex, op));
            return op;
        }

        internal static void Reset()
        {
            builders.Clear();
            loads.Clear();
            sceneLoaded = null;
        }

        /// <summary>Called at the start of a Step: the first pending load reaches 0.9, and is activated if allowed.</summary>
        internal static void Process()
        {
            if (loads.Count == 0) return;
            KeyValuePair<int, AsyncOperation> load = loads.Peek();
            AsyncOperation op = load.Value;
            op.progress = 0.9f;
            if (!op.allowSceneActivation) return;
            loads.Dequeue();
            foreach (GameObject g in Engine.gameObjects.ToArray())
            {
                if (!g.destroyed && g.transform.parentT == null && !g.asset && g.scene != Engine.keptScene) Engine.DestroyNow(g);
            }
            KeyValuePair<string, Action> builder = builders[load.Key];
            Scene scene = new Scene(nextHandle++, load.Key, builder.Key);
            Engine.activeScene = scene;
            builder.Value();
            if (sceneLoaded != null) Engine.Raise(sceneLoaded, scene, LoadSceneMode.Single);
            op.progress = 1f;
            op.isDone = true;
        }
    }
}
