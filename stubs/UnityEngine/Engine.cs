// Plain engine stand-in (not Unity): the host's part that the Player drives. It keeps the live
// objects, loads scenes, calls the scripts' messages in Unity's order, runs coroutines and frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class SceneData
        {
            public string name;
            public int buildIndex;
            public bool loaded;
        }

        class SceneDef
        {
            public string name;
            public Action build;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public int frameSet;
            public float resumeAt;
            public Coroutine handle;
        }

        static readonly List<SceneDef> scenes = new List<SceneDef>();
        static readonly List<GameObject> all = new List<GameObject>();
        static readonly HashSet<Component> awoken = new HashSet<Component>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        internal static readonly SceneData keptScene = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };
        static bool building;
        static SceneDef pendingLoad;
        static float fixedLeft;
        internal static SceneData active = new SceneData { buildIndex = -1 };
        internal static int frame;
        internal static bool quitRequested;
        internal static readonly List<string> screenshots = new List<string>();

        /// <summary>True once a script has called Application.Quit.</summary>
        public static bool QuitRequested { get { return quitRequested; } }

        /// <summary>Adds a scene to the build list; build makes its objects, as Unity's loader would.</summary>
        public static void AddScene(string name, Action build)
        {
            scenes.Add(new SceneDef { name = name, build = build });
        }

        public static IEnumerable<string> SceneNames { get { return scenes.Select(s => s.name); } }

        /// <summary>Loads a scene of the list now (the first at start, or a tester's `load`).</summary>
        public static void LoadNow(string name)
        {
            var def = Find(name);
            if (def == null) throw new ArgumentException("Scene '" + name + "' is not in the build list");
            Load(def);
        }

        /// <summary>Takes a prefab out of the scene: an asset that Instantiate clones.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (var g in Hierarchy(go))
            {
                g.asset = true;
                all.Remove(g);
            }
            return go;
        }

        /// <summary>Every live object in the scene and among those kept on load, in creation order.</summary>
        public static IEnumerable<GameObject> LiveObjects() { return all.Where(g => !g.destroyed).ToList(); }

        public static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.children.ToList())
                foreach (var g in Hierarchy(c.gameObject)) yield return g;
        }

        /// <summary>Logs an exception thrown by a script, as Unity's console does; the frame goes on.</summary>
        public static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            var where = e.StackTrace == null ? "" : e.StackTrace.Split('\n').FirstOrDefault(l => !l.Contains("UnityEngine.") && !l.Contains("System."));
            Debug.Log(e.GetType().FullName + ": " + e.Message + (string.IsNullOrEmpty(where) ? "" : "\n  " + where.Trim()));
        }

        /// <summary>One frame: starts, fixed steps with physics, Update, coroutines, end of frame, destroys, a pending scene load.</summary>
        public static void Frame(Action events = null)
        {
            frame++;
            // Each frame advances by a fixed 1/targetFrameRate seconds, or 1/60 when
            // targetFrameRate is not positive. In Unity, deltaTime is instead the real time the
            // last frame took.
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            RunStarts();
            if (events != null) Safe(events);
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            fixedLeft += dt * Time.timeScale;
            while (fixedLeft >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedLeft -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixed = true;
                Each("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixed = false;
                RunStarts();
            }
            Each("Update");
            Resume(false);
            Resume(true);
            foreach (var path in screenshots) ScreenCapture.Write(path);
            screenshots.Clear();
            DestroyPending();
            if (pendingLoad != null)
            {
                var def = pendingLoad;
                pendingLoad = null;
                Load(def);
            }
            Input.EndFrame();
        }

        /// <summary>Ends the game as Application.Quit does: OnApplicationQuit on every live script.</summary>
        public static void Quit()
        {
            // Only OnApplicationQuit is sent here. In Unity, quitting then goes on to destroy the
            // loaded objects, which also sends OnDisable and OnDestroy to their scripts.
            foreach (var mb in Behaviours()) Call(mb, "OnApplicationQuit");
        }

        // ---- scenes ----

        static SceneDef Find(string nameOrPath)
        {
            return scenes.FirstOrDefault(s => s.name == nameOrPath || ScenePath(s.name) == nameOrPath);
        }

        internal static string ScenePath(string name) { return "Assets/Scenes/" + name + ".unity"; }

        internal static void RequestLoad(string nameOrPath)
        {
            var def = Find(nameOrPath);
            if (def == null)
                throw new ArgumentException("Scene '" + nameOrPath + "' couldn't be loaded because it has not been added to the build settings");
            pendingLoad = def;
        }

        static void Load(SceneDef def)
        {
            var old = active;
            foreach (var go in all.Where(g => g.scene == old && g.transform.parent == null).ToList()) DestroyNow(go);
            old.loaded = false;
            active = new SceneData { name = def.name, buildIndex = scenes.IndexOf(def), loaded = true };
            building = true;
            try { def.build(); }
            finally { building = false; }
            foreach (var go in all.Where(g => g.scene == active && g.transform.parent == null).ToList()) Activate(go);
            SceneManager.Changed(new Scene(old), new Scene(active));
        }

        internal static void KeepOnLoad(GameObject root)
        {
            foreach (var g in Hierarchy(root)) g.scene = keptScene;
        }

        // ---- objects and messages ----

        internal static void Register(GameObject go)
        {
            go.scene = active;
            all.Add(go);
        }

        internal static void Added(Component c)
        {
            if (building || c.gameObject.asset || !c.gameObject.activeInHierarchy) return;
            Wake(c);
        }

        static void Wake(Component c)
        {
            if (!(c is MonoBehaviour) && !(c is Behaviour)) return;
            if (awoken.Add(c) && c is MonoBehaviour) Call((MonoBehaviour)c, "Awake");
            var b = (Behaviour)c;
            if (b.enabled && !c.destroyed) Enabled(b);
        }

        static void Enabled(Behaviour b)
        {
            if (b is MonoBehaviour) Call((MonoBehaviour)b, "OnEnable");
            else b.OnEngineEnable();
        }

        static void Activate(GameObject root)
        {
            foreach (var g in Hierarchy(root))
            {
                if (!g.activeInHierarchy) continue;
                foreach (var c in g.components.ToList()) Wake(c);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (building || go.asset) return;
            bool now = go.activeInHierarchy;
            if (!wasActive && now) Activate(go);
            if (wasActive && !now)
            {
                foreach (var g in Hierarchy(go))
                {
                    if (g != go && !g.activeSelf) continue;
                    foreach (var b in g.components.OfType<Behaviour>().Where(b => b.enabled && awoken.Contains(b))) Disabled(b);
                    routines.RemoveAll(r => r.owner.gameObject == g);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building || b.gameObject == null || !b.gameObject.activeInHierarchy || !awoken.Contains(b)) return;
            if (b.enabled) Enabled(b);
            else Disabled(b);
        }

        static void Disabled(Behaviour b)
        {
            if (b is MonoBehaviour) Call((MonoBehaviour)b, "OnDisable");
            else b.OnEngineDisable();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).ToList();
        }

        static void RunStarts()
        {
            foreach (var mb in Behaviours())
            {
                if (mb.destroyed || !mb.isActiveAndEnabled || !awoken.Contains(mb) || !started.Add(mb)) continue;
                var r = Call(mb, "Start");
                if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r);
            }
        }

        static void Each(string message)
        {
            foreach (var mb in Behaviours())
                if (!mb.destroyed && mb.isActiveAndEnabled && started.Contains(mb)) Call(mb, message);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            var key = type.FullName + "." + name;
            MethodInfo m;
            if (!messages.TryGetValue(key, out m))
            {
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name);
                messages[key] = m;
            }
            return m;
        }

        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Method(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        internal static void Safe(Action a)
        {
            try { a(); }
            catch (Exception e) { LogException(e); }
        }

        internal static void DestroyLater(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void DestroyPending()
        {
            var list = toDestroy.ToList();
            toDestroy.Clear();
            foreach (var o in list)
            {
                if (o.destroyed) continue;
                if (o is GameObject) DestroyNow((GameObject)o);
                else if (o is Component)
                {
                    // A component passed to Destroy is only removed and marked as destroyed here,
                    // with no OnDisable or OnDestroy call. In Unity, a MonoBehaviour destroyed
                    // this way receives OnDisable if it was enabled, and then OnDestroy.
                    var c = (Component)o;
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
        }

        static void DestroyNow(GameObject root)
        {
            var list = Hierarchy(root).ToList();
            foreach (var g in list)
            {
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (g.activeInHierarchy && mb.enabled && awoken.Contains(mb)) Call(mb, "OnDisable");
                    if (awoken.Contains(mb)) Call(mb, "OnDestroy");
                }
            }
            foreach (var g in list)
            {
                foreach (var b in g.components.OfType<Behaviour>().Where(b => !(b is MonoBehaviour) && b.enabled)) b.OnEngineDisable();
                g.destroyed = true;
                foreach (var c in g.components)
                {
                    c.destroyed = true;
                    awoken.Remove(c);
                    if (c is MonoBehaviour) started.Remove((MonoBehaviour)c);
                }
                all.Remove(g);
                routines.RemoveAll(r => r.owner.gameObject == g);
            }
            root.transform.SetParent(null, false);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent)
        {
            var go = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(go, map);
            copy.name = go.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            if (!building) Activate(copy);
            return original is GameObject ? (Object)copy : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            map[src] = dst;
            if (src.transform is RectTransform)
            {
                dst.AddComponent<RectTransform>();
                ((RectTransform)dst.transform).sizeDelta = ((RectTransform)src.transform).sizeDelta;
            }
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            map[src.transform] = dst.transform;
            foreach (var c in src.components.Skip(1))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = dst;
                dst.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform)
                CloneTree(child.gameObject, map).transform.SetParent(dst.transform, false);
            if (!src.activeSelf) dst.SetActiveQuiet(false);
            return dst;
        }

        // Copies what Unity would serialize: public or [SerializeField] fields of scripts, and the
        // engine components' own settings; references into the original point into the clone.
        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            bool script = src is MonoBehaviour;
            for (var t = src.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (script && t.Assembly != typeof(Engine).Assembly && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (v is Object && map.TryGetValue((Object)v, out mapped)) return mapped;
            if (v is Array)
            {
                var a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            if (v is Events.UnityEventBase) return ((Events.UnityEventBase)v).CloneFor(map);
            return v;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body, handle = new Coroutine() };
            routines.Add(r);
            Step(r);
            return r.handle;
        }


        static void Step(Routine r)
        {
            bool more;
            try { more = !r.handle.failed && r.body.MoveNext(); }
            catch (Exception e)
            {
                LogException(e);
                r.handle.failed = true;
                more = false;
            }
            if (!more)
            {
                r.handle.done = true;
                routines.Remove(r);
                return;
            }
            r.wait = r.body.Current;
            r.frameSet = frame;
            if (r.wait is WaitForSeconds) r.resumeAt = Time.time + ((WaitForSeconds)r.wait).seconds;
            if (r.wait is IEnumerator) r.wait = StartCoroutine(r.owner, (IEnumerator)r.wait);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var r in routines.ToList())
            {
                if (!routines.Contains(r) || r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) continue;
                bool ready;
                if (r.wait is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (r.wait is WaitForSeconds) ready = Time.time >= r.resumeAt;
                else if (r.wait is Coroutine)
                {
                    // A coroutine that waits on one that threw ends with it.
                    ready = ((Coroutine)r.wait).done;
                    r.handle.failed = ((Coroutine)r.wait).failed;
                }
                else ready = frame > r.frameSet;
                if (ready) Step(r);
            }
        }
    }

    public static class Time
    {
        internal static bool inFixed;
        static float frameTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float fixedTime { get; internal set; }

        static float frameDelta;

        public static float deltaTime
        {
            get { return inFixed ? fixedDeltaTime : frameDelta; }
            internal set { frameDelta = value; }
        }

        public static float time
        {
            get { return inFixed ? fixedTime : frameTime; }
            internal set { frameTime = value; }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
        internal bool failed;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
