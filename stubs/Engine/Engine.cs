// Stand-in for the Unity engine: the player loop that the host drives. One Frame() sets the input,
// advances time, runs Start, Update and coroutines, then at the frame's end destroys what was
// Destroy()ed, resumes WaitForEndOfFrame and swaps in a scene asked for with LoadScene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal float waitUntil;
        internal int startFrame;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int doneFrame = Time.frameCount + 1;
        public bool isDone => Time.frameCount >= doneFrame;
    }

    public static class Engine
    {
        public const float FRAME_TIME = 1f / 60f;

        internal static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> toDestroy = new List<Object>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static int buildDepth;
        static List<Component> deferred = new List<Component>();
        static string pendingScene;

        /// <summary>
        /// The name of the scene on screen.
        /// </summary>
        public static string SceneName { get; private set; }

        /// <summary>
        /// Set by Application.Quit; the host stops.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Every live game object, in creation order.
        /// </summary>
        public static IEnumerable<GameObject> Objects => objects.Where(g => g).ToList();

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void RegisterPrefab(string path, Action<GameObject> build)
        {
            prefabs[path] = CreatePrefab(path.Substring(path.LastIndexOf('/') + 1), build);
        }

        public static GameObject CreatePrefab(string name, Action<GameObject> build) => new GameObject(name, build);

        static string tempPrefsDir;

        /// <summary>
        /// Clears every object, the time and the input; PlayerPrefs move to a fresh temporary folder,
        /// the previous one is deleted, and the last goes when the process ends. Registered scenes
        /// and prefabs stay.
        /// </summary>
        public static void Reset()
        {
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); toDestroy.Clear(); deferred.Clear();
            pendingScene = null; SceneName = null; QuitRequested = false; buildDepth = 0;
            Time.reset();
            Input.reset();
            if (tempPrefsDir != null) System.IO.Directory.Delete(tempPrefsDir, true);
            else AppDomain.CurrentDomain.ProcessExit += (s, e) => System.IO.Directory.Delete(tempPrefsDir, true);
            Application.persistentDataPath = tempPrefsDir = System.IO.Directory.CreateTempSubdirectory("prefs").FullName;
            PlayerPrefs.reload();
        }

        /// <summary>
        /// Replaces the current scene at once: what isn't kept on load is destroyed, then the
        /// scene's builder runs.
        /// </summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject g in objects.Where(g => g && g.transform.parent == null && !g.dontDestroy).ToList())
                destroyNow(g);
            SceneName = name;
            build_(build);
            // What the new scene destroyed while waking is gone before anything starts.
            destroyPending();
        }

        internal static void requestScene(string name) { pendingScene = name; }

        static void build_(Action build)
        {
            buildDepth++;
            try { build(); }
            finally { buildDepth--; }
            if (buildDepth == 0)
                flushDeferred();
        }

        static void flushDeferred()
        {
            List<Component> list = deferred;
            deferred = new List<Component>();
            foreach (Component c in list)
                if (c && c.gameObject.activeInHierarchy)
                    awake(c);
        }

        internal static GameObject instantiate(GameObject original)
        {
            // Unlike Unity, which can clone any object, this stub only clones objects made through
            // RegisterPrefab or CreatePrefab and throws for anything else.
            if (original.prefabBuilder == null)
                throw new NotSupportedException("Only prefabs can be instantiated here: " + original.name);
            GameObject go = null;
            build_(() =>
            {
                go = new GameObject(original.name + "(Clone)");
                original.prefabBuilder(go);
            });
            return go;
        }

        internal static bool isUiType(Type type) =>
            type.Namespace == "UnityEngine.UI" || type == typeof(Canvas);

        internal static void componentAdded(Component c)
        {
            if (c is MonoBehaviour mb)
                behaviours.Add(mb);
            if (buildDepth > 0)
                deferred.Add(c);
            else if (c.gameObject.activeInHierarchy)
                awake(c);
        }

        static void awake(Component c)
        {
            if (!(c is Behaviour b) || b.awoken) return;
            b.awoken = true;
            callMessage(b, "Awake");
            if (b && b.enabled && b.gameObject.activeInHierarchy)
                callMessage(b, "OnEnable");
        }

        /// <summary>
        /// Runs Awake/OnEnable or OnDisable for the objects whose active state in the hierarchy
        /// changed; a deactivated object's coroutines stop.
        /// </summary>
        internal static void activeChanged(List<GameObject> tree, List<bool> before)
        {
            for (int i = 0; i < tree.Count; i++)
            {
                GameObject g = tree[i];
                bool now = g.activeInHierarchy;
                if (now == before[i] || !g) continue;
                foreach (Behaviour b in g.components.OfType<Behaviour>().Where(c => c).ToList())
                {
                    if (now)
                    {
                        if (buildDepth > 0 && !b.awoken) { if (!deferred.Contains(b)) deferred.Add(b); }
                        else if (!b.awoken) awake(b);
                        else if (b.enabled) callMessage(b, "OnEnable");
                    }
                    else if (b.awoken)
                    {
                        if (b.enabled) callMessage(b, "OnDisable");
                        if (b is MonoBehaviour mb) stopCoroutines(mb);
                    }
                }
            }
        }

        internal static void destroyLater(Object o)
        {
            if (!toDestroy.Contains(o)) toDestroy.Add(o);
        }

        internal static void destroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                foreach (Transform t in g.transform.descendants().Reverse().ToList())
                {
                    foreach (Component c in t.gameObject.components.ToList())
                        if (!(c is Transform)) destroyComponent(c);
                    t.gameObject.destroyed = true;
                    t.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                if (c is Transform) destroyNow(c.gameObject);
                else { destroyComponent(c); c.gameObject.components.Remove(c); }
            }
            else
                o.destroyed = true;
        }

        static void destroyComponent(Component c)
        {
            if (!c) return;
            if (c is Behaviour b && b.awoken)
            {
                if (b.enabled && b.gameObject.activeInHierarchy) callMessage(b, "OnDisable");
                callMessage(b, "OnDestroy");
            }
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                stopCoroutines(mb);
            }
        }

        public static void Frame()
        {
            Time.advance();
            Input.beginFrame();

            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (!mb || mb.started || !mb.awoken || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                mb.started = true;
                object r = callMessage(mb, "Start");
                if (r is IEnumerator e) startCoroutine(mb, e);
            }

            // Only Start and Update are sent each frame; FixedUpdate and LateUpdate, which Unity
            // calls, are never called by this loop.
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb && mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
                    callMessage(mb, "Update");

            resumeCoroutines(false);

            destroyPending();
            resumeCoroutines(true);
            destroyPending();

            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static void destroyPending()
        {
            while (toDestroy.Count > 0)
            {
                List<Object> list = toDestroy;
                toDestroy = new List<Object>();
                foreach (Object o in list) destroyNow(o);
            }
        }

        internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, startFrame = Time.frameCount };
            co.stack.Push(routine);
            coroutines.Add(co);
            step(co);
            return co;
        }

        internal static void stopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner))
                co.done = true;
        }

        static void resumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || !co.owner) { co.done = true; continue; }
                object w = co.waitingFor;
                bool ready;
                if (w is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= co.waitUntil;
                else if (w is Coroutine inner) ready = inner.done;
                else if (w is AsyncOperation op) ready = op.isDone;
                else ready = co.startFrame < Time.frameCount;
                if (ready)
                {
                    co.startFrame = Time.frameCount;
                    step(co);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>
        /// Runs the coroutine until its next wait; a yielded IEnumerator runs nested.
        /// </summary>
        static void step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    co.done = true;
                    return;
                }
                if (!more) { co.stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingFor = y;
                if (y is WaitForSeconds ws) co.waitUntil = Time.time + ws.seconds;
                return;
            }
            co.done = true;
        }

        internal static MethodInfo findMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methodCache[(type, name)] = m;
            return m;
        }

        internal static object callMessage(Component c, string name, object arg = null)
        {
            MethodInfo m = findMethod(c.GetType(), name);
            if (m == null) return null;
            return invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        /// <summary>
        /// An exception in a script is logged and the frame goes on, as in the engine.
        /// </summary>
        internal static object invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
                return null;
            }
        }
    }
}
