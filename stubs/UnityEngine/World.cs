// Stand-in for the engine's player loop (not an engine API): one world per process, a fixed 60 frames
// a second driven by the host, lifecycle calls in engine order, Invoke, coroutines, deferred Destroy,
// scenes and prefabs registered by the host, the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host drives time by calling Step, directly or through Run and RunInput. Each step runs
    /// in a fixed order: one queued input frame, actions posted from threads and the loop, due
    /// timers, pending Start calls, Update, FrameUpdate, Invoke entries, coroutines, LateUpdate,
    /// queued destroys, and last any requested scene load. Objects register on creation, and
    /// ComponentAdded, Activate and Enable drive Awake, OnEnable and the Start queue. These are
    /// held back while a scene is building, so LoadSceneNow can wake its new roots together. Reset
    /// clears this shared static state but keeps scene and prefab registrations.
    /// </summary>
    public static class World
    {
        public const float FrameTime = 1f / 60f;

        class InvokeEntry { public MonoBehaviour target; public string method; public float at; public float repeat; }
        class Timed { public float at; public Action action; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> toStart = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Timed> timers = new List<Timed>();
        static readonly List<Action> posted = new List<Action>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Action> inputFrames = new List<Action>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int building;
        static string pendingScene;
        static AsyncOperation pendingOperation;
        static string activeScene = "";
        static bool quitSent;

        /// <summary>Every Debug line of this world.</summary>
        public static readonly List<string> Logs = new List<string>();
        /// <summary>Debug lines also go to standard output.</summary>
        public static bool Echo;

        public static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed && !g.IsAsset).ToList(); }

        /// <summary>Destroys every object and clears time, input, timers and the log; scenes and prefabs stay registered.</summary>
        public static void Reset()
        {
            building = 0;
            foreach (GameObject go in objects.Where(g => !g.destroyed && !g.IsAsset && g.transform.parent == null).ToList())
                if (!go.destroyed) DestroyNow(go);
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); toStart.Clear(); coroutines.Clear(); invokes.Clear(); timers.Clear();
            posted.Clear(); destroyQueue.Clear(); inputFrames.Clear(); Logs.Clear();
            pendingScene = null; pendingOperation = null; activeScene = ""; building = 0;
            Time.Reset(); Input.Clear(); PlayerPrefs.Reload();
            Application.isPlaying = true;
            Application.quitRequested = false;
            quitSent = false;
        }

        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
            scenes[name] = build;
        }

        public static void RegisterPrefab(string path, Object prefab)
        {
            if (prefab is GameObject go) go.transform.root.gameObject.isAsset = true;
            prefabs[path] = prefab;
        }

        /// <summary>Makes a GameObject that is an asset (a prefab): no lifecycle, not found, cloned by Instantiate.</summary>
        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name);
            go.isAsset = true;
            return go;
        }

        internal static Object LoadPrefab(string path) { return prefabs.TryGetValue(path, out Object o) ? o : null; }
        internal static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }
        internal static string SceneByIndex(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }
        internal static string ActiveScene { get { return activeScene; } }

        /// <summary>Builds a scene now: its objects wake once the whole scene is made.</summary>
        public static void LoadSceneNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            foreach (GameObject go in objects.Where(g => !g.destroyed && !g.IsAsset && g.transform.parent == null && !g.keepOnLoad).ToList())
                DestroyNow(go);
            activeScene = name;
            int first = objects.Count;
            building++;
            try { build(); }
            finally { building--; }
            foreach (GameObject go in objects.Skip(first).ToList())
                if (!go.destroyed && !go.IsAsset && go.transform.parent == null) Awaken(go);
        }

        internal static AsyncOperation RequestScene(string name)
        {
            pendingScene = name;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void ComponentAdded(Component c)
        {
            if (building > 0 || c.gameObject.IsAsset || !(c is Behaviour b)) return;
            if (c.gameObject.activeInHierarchy) Wake(b);
        }

        /// <summary>Awake and OnEnable for a hierarchy that just became live and active.</summary>
        internal static void Awaken(GameObject root)
        {
            if (building > 0) return;
            foreach (GameObject go in root.transform.Descendants().ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToList())
                    if (c is Behaviour b && !b.destroyed) Wake(b);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (building > 0 || go.IsAsset || !go.activeInHierarchy) return;
            Awaken(go);
        }

        static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            }
            if (b.enabledRaw) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (!b.awoken) { Wake(b); return; }
            Call(b, "OnEnable");
            if (!b.started && !toStart.Contains(b)) toStart.Add(b);
        }

        internal static void Disable(Behaviour b)
        {
            if (b.awoken) Call(b, "OnDisable");
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[(type, name)] = m;
            return m;
        }

        static void Call(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null || m.GetParameters().Length != args.Length) return;
            Invoke(m, c, args.Length == 0 ? null : args);
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        static void Report(Exception e)
        {
            Debug.LogException(e);
        }

        /// <summary>Runs an action at the start of the next frame.</summary>
        public static void Post(Action action) { posted.Add(action); }

        static readonly System.Collections.Concurrent.ConcurrentQueue<Action> fromThreads = new System.Collections.Concurrent.ConcurrentQueue<Action>();

        /// <summary>Runs an action on the loop at the start of the next frame; safe from any thread.</summary>
        public static void PostFromThread(Action action) { fromThreads.Enqueue(action); }

        /// <summary>Runs an action once this many seconds of scaled time have passed.</summary>
        public static void Schedule(float seconds, Action action) { timers.Add(new Timed { at = Time.time + seconds, action = action }); }

        /// <summary>Queues one frame of input; frames with no queued input have none.</summary>
        public static void QueueInput(Action applyFrame) { inputFrames.Add(applyFrame); }

        /// <summary>Runs frames; while a web request is in flight each frame takes its real time, as on a device.</summary>
        public static void Run(float seconds)
        {
            // Frames are counted, not timed. For example, 0.5 seconds gives 30 steps, and anything
            // shorter than one frame still runs one step. With no request in flight, the steps run
            // back to back with no real delay, unlike the engine.
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
            for (int i = 0; i < frames; i++)
            {
                Step();
                if (Networking.UnityWebRequest.inFlight > 0) System.Threading.Thread.Sleep((int)(FrameTime * 1000f));
            }
        }

        /// <summary>Runs frames until the input queue is empty and one more frame has passed.</summary>
        public static void RunInput() { while (inputFrames.Count > 0) Step(); Step(); }

        public static void Step()
        {
            Time.Advance();
            Input.Clear();
            if (inputFrames.Count > 0) { Action apply = inputFrames[0]; inputFrames.RemoveAt(0); apply(); }
            while (fromThreads.TryDequeue(out Action fromThread)) posted.Add(fromThread);
            foreach (Action a in posted.ToList()) { posted.Remove(a); Safe(a); }
            foreach (Timed t in timers.Where(t => t.at <= Time.time).ToList()) { timers.Remove(t); Safe(t.action); }

            foreach (Behaviour b in toStart.ToList())
            {
                toStart.Remove(b);
                if (b.destroyed || b.started || !b.isActiveAndEnabled) { if (!b.destroyed && !b.started) toStart.Add(b); continue; }
                b.started = true;
                Call(b, "Start");
            }
            toStart.RemoveAll(b => b.destroyed || b.started);

            ForEachActive("Update");
            foreach (Component c in AllComponents().Where(c => c is IFrameUpdate)) ((IFrameUpdate)c).FrameUpdate();
            RunInvokes();
            RunCoroutines(false);
            ForEachActive("LateUpdate");
            RunCoroutines(true);
            FlushDestroy();
            if (pendingScene != null)
            {
                string name = pendingScene; AsyncOperation op = pendingOperation;
                pendingScene = null; pendingOperation = null;
                LoadSceneNow(name);
                op.Complete();
            }
        }

        static void Safe(Action a)
        {
            try { a(); } catch (Exception e) { Report(e); }
        }

        static IEnumerable<Component> AllComponents()
        {
            return objects.Where(g => !g.destroyed && !g.IsAsset && g.activeInHierarchy).SelectMany(g => g.components).ToList();
        }

        static void ForEachActive(string method)
        {
            foreach (Component c in AllComponents())
                if (c is Behaviour b && b.started && b.isActiveAndEnabled) Call(b, method);
        }

        /// <summary>Sends a message such as OnApplicationPause to every active script.</summary>
        public static void Broadcast(string method, params object[] args)
        {
            foreach (Component c in AllComponents())
                if (c is MonoBehaviour b && b.isActiveAndEnabled) Call(b, method, args);
        }

        /// <summary>The application ends: OnApplicationQuit to every active script, once a run.</summary>
        public static void Quit()
        {
            if (quitSent) return;
            quitSent = true;
            Broadcast("OnApplicationQuit");
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, at = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Any(i => i.target == (object)target && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.OrderBy(i => i.at).ToList())
            {
                if (!invokes.Contains(i) || i.at > Time.time + 1e-5f) continue;
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (i.repeat > 0f) i.at += i.repeat; else invokes.Remove(i);
                MethodInfo m = FindMethod(i.target.GetType(), i.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
                else Invoke(m, i.target, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { owner = owner, methodName = methodName };
            if (routine == null) { co.done = true; return co; }
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitFor;
            // The end-of-frame pass never resumes a coroutine; it only drops those whose owner is
            // destroyed or inactive. Every wait, whatever its kind, therefore ends only in the
            // pass after Update and the Invoke calls.
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.resumeAt - 1e-5f;
            if (w is Coroutine inner) return inner.done;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }

        static void Advance(Coroutine co)
        {
            co.waitFor = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); more = false; co.stack.Clear(); break; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                if (y is WaitForSeconds ws) co.resumeAt = Time.time + ws.seconds;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void FlushDestroy()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (!o.destroyed) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (GameObject d in go.transform.Descendants().Reverse().ToList())
                {
                    bool live = !d.IsAsset && d.activeInHierarchy;
                    foreach (Component c in d.components.ToList())
                        if (c is Behaviour b && b.awoken)
                        {
                            if (live && b.enabledRaw) Call(b, "OnDisable");
                            Call(b, "OnDestroy");
                        }
                }
                foreach (GameObject d in go.transform.Descendants().ToList())
                {
                    foreach (Component c in d.components) Kill(c);
                    d.destroyed = true;
                }
                go.transform.SetParentRaw(null);
                objects.Remove(go);
                foreach (GameObject d in objects.Where(o => o.destroyed).ToList()) objects.Remove(d);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.isActiveAndEnabled) Call(b, "OnDisable");
                    Call(b, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                Kill(c);
            }
            else obj.destroyed = true;
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            invokes.RemoveAll(i => i.target == (object)c);
            foreach (Coroutine co in coroutines.Where(co => co.owner == (object)c).ToList()) { co.done = true; coroutines.Remove(co); }
            toStart.Remove(c as Behaviour);
        }
    }

    /// <summary>Engine components that advance on their own each frame (audio, animators).</summary>
    internal interface IFrameUpdate { void FrameUpdate(); }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Only isDone is kept, while Unity's AsyncOperation also reports progress and raises a
    /// completed event, which this stub lacks.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        bool done;
        public bool isDone { get { return done; } }
        internal void Complete() { done = true; }
    }
}
