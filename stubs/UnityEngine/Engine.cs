/*
 * Plain stand-in for the Unity engine's player loop, written for this project, and the small part the
 * host program drives it with (the public members of Engine): run frames or seconds, press and hold
 * keys, register scene builders and prefab assets. A frame: queued callbacks (Later), Start for new
 * behaviours, physics, Update, coroutines, animation events, LateUpdate, then the end-of-frame
 * destroys and scene load. Scripts are called by method name through reflection, as Unity does; an
 * exception from a script is logged once (like a collapsed console) and the frame goes on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal long frame;
    }

    public static class Engine
    {
        /// <summary>Game time of one frame, in seconds.</summary>
        public const float FrameStep = 0.02f;

        public static Dictionary<string, GameObject> Prefabs { get; } = new Dictionary<string, GameObject>();
        public static bool QuitRequested { get; internal set; }
        /// <summary>Raised after a scene is built and its Awakes ran.</summary>
        public static event Action SceneLoaded;
        /// <summary>Where Debug.Log writes.</summary>
        public static TextWriter Output = Console.Out;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static List<Action> later = new List<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly HashSet<string> logged = new HashSet<string>();
        static readonly HashSet<KeyCode> pressNext = new HashSet<KeyCode>(), holding = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
        static bool loading;
        static string pendingScene;
        internal static string activeScene = "";
        internal static long frameCount;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Makes a built hierarchy a prefab asset: out of the scene, never found or run.</summary>
        public static GameObject Asset(GameObject root)
        {
            foreach (var g in root.Tree()) { g.isAsset = true; objects.Remove(g); }
            Prefabs[root.name] = root;
            return root;
        }

        /// <summary>Runs at the start of the next frame.</summary>
        public static void Later(Action action) => later.Add(action);

        /// <summary>Scene objects, inactive ones too, in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects => Live().ToList();
        public static GameObject FindAny(string name) => Live().FirstOrDefault(g => g.name == name);
        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed);

        public static void Press(KeyCode key) => pressNext.Add(key);
        public static void Hold(KeyCode key, float seconds)
        {
            pressNext.Add(key);
            holding.Add(key);
            RunSeconds(seconds);
            holding.Remove(key);
        }

        public static void RunFrames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Frame(); }
        public static void RunSeconds(float seconds) => RunFrames((int)Math.Round(seconds / FrameStep));

        public static void Frame()
        {
            frameCount++;
            // deltaTime here is always FrameStep times timeScale, so at scale 1 game time moves
            // exactly 0.02 s per frame, unlike Unity, where it follows the real time each frame
            // took.
            Time.deltaTime = FrameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            down = new HashSet<KeyCode>(pressNext);
            held = new HashSet<KeyCode>(holding.Concat(down));
            pressNext.Clear();

            var now = later;
            later = new List<Action>();
            foreach (var a in now) Guard("callback", a);

            foreach (var b in Behaviours().Where(b => !b.started && b.awoken && b.enabled).ToList())
                if (b.enabled && b.gameObject.activeInHierarchy && !b.started) { b.started = true; Send(b, "Start"); }

            // Physics steps exactly once per frame, between Start and Update, whereas Unity runs
            // its fixed physics step zero or more times per frame, apart from the frame rate.
            Physics.Step();
            foreach (var b in Running()) Send(b, "Update");
            StepRoutines();
            foreach (var a in Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Animator>().ToList())
                a.Tick();
            foreach (var b in Running()) Send(b, "LateUpdate");

            foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.components).OfType<MonoBehaviour>();
        static List<MonoBehaviour> Running() => Behaviours().Where(b => b.started && b.enabled && b.gameObject.activeInHierarchy).ToList();

        internal static void LoadScene(string name) => pendingScene = name;

        static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
                return;
            }
            foreach (var g in Live().Where(g => !g.transform.root.gameObject.persistent).ToList()) Kill(g);
            objects.RemoveAll(g => g.destroyed);
            destroyQueue.Clear();
            Physics.Clear();
            activeScene = name;
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (var g in Live().ToList()) if (g.activeInHierarchy) AwakeObject(g);
            SceneLoaded?.Invoke();
        }

        internal static void Register(GameObject g) => objects.Add(g);

        internal static void AwakeTree(GameObject root)
        {
            if (loading || root.isAsset) return;
            foreach (var g in root.Tree().ToList()) if (g.activeInHierarchy) AwakeObject(g);
        }

        static void AwakeObject(GameObject g)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Send(b, "Awake");
            }
        }

        internal static void Awoke(Component c)
        {
            if (c is MonoBehaviour b && !loading && !b.gameObject.isAsset && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject g && t <= 0) foreach (var x in g.Tree()) x.dying = true;
            destroyQueue.Add((obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                g.transform.parent?.children.Remove(g.transform);
                Kill(g);
                objects.RemoveAll(o => o.destroyed);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        /// <summary>
        /// No OnDisable or OnDestroy message reaches the scripts marked destroyed here, whereas
        /// Unity sends OnDestroy to destroyed scripts, both for Destroy and for objects dropped by
        /// a scene load.
        /// </summary>
        static void Kill(GameObject root)
        {
            foreach (var g in root.Tree().ToList())
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
        }

        /// <summary>Clones the whole hierarchy: serialized fields are copied, and references into the
        /// original's hierarchy point at the clone's own objects.</summary>
        internal static T Instantiate<T>(T original, Transform parent, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = Object.GoOf(original);
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(source, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            root.name = source.name + "(Clone)";
            // With a parent, the clone keeps the original's local position and rotation, and the
            // given position and rotation are ignored; Unity's Instantiate overload that takes
            // position, rotation and parent places the clone at that position and rotation.
            if (parent != null) root.transform.SetParent(parent, false);
            else { root.transform.position = position; root.transform.rotation = rotation; }
            AwakeTree(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.SetActiveQuiet(src.activeSelf);
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            bool script = src is MonoBehaviour;
            if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!script || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly)
                        f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        /// <summary>Unity serializes a script's public or [SerializeField] list and array fields, so
        /// they are empty, never null, until code sets them.</summary>
        internal static void EmptySerializedLists(Component c)
        {
            for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null)
                    {
                        if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                        else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                    }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var x in l) list.Add(Remap(x, map));
                    return list;
                // A dictionary field is copied into a new dictionary holding the same entries,
                // with its keys and values not remapped; Unity does not serialize dictionaries, so
                // a script's dictionary field there gets no copy of the original's contents.
                case IDictionary d: return Activator.CreateInstance(value.GetType(), d);
                default: return value;
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (Advance(c)) routines.Add(c);
            return c;
        }

        /// <summary>Runs the routine to its next yield; false once it has ended or thrown.</summary>
        static bool Advance(Coroutine c)
        {
            bool more = false;
            Guard(c.owner.GetType().Name + " coroutine", () => more = c.routine.MoveNext());
            if (!more) return false;
            c.frame = frameCount;
            // Only WaitForSeconds delays the routine, using scaled game time; any other yielded
            // value, including a nested Coroutine, resumes it the next frame, whereas in Unity
            // yielding a Coroutine waits until that routine ends.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
            return true;
        }

        static void StepRoutines()
        {
            foreach (var c in routines.ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { routines.Remove(c); continue; }
                if (c.frame == frameCount || Time.time < c.resumeAt - 1e-5f || !routines.Contains(c)) continue;
                if (!Advance(c)) routines.Remove(c);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
                methods[key] = m;
            }
            return m;
        }

        /// <summary>Calls a message on a script by name, with or without its one argument.</summary>
        internal static void Send(MonoBehaviour b, string name, object arg = null)
        {
            if (b.destroyed) return;
            var m = arg != null ? FindMethod(b.GetType(), name, 1) ?? FindMethod(b.GetType(), name, 0) : FindMethod(b.GetType(), name, 0);
            if (m == null) return;
            var args = m.GetParameters().Length == 1 ? new[] { arg } : null;
            Guard(b.GetType().Name + "." + name, () => m.Invoke(b, args));
        }

        static void Guard(string where, Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                var text = e.GetType().Name + ": " + e.Message + " (in " + where + ")";
                if (logged.Add(text)) Debug.LogError(text);
            }
        }

        /// <summary>Drops every object, queued call, prefab, scene builder and setting (for tests).</summary>
        public static void Reset()
        {
            foreach (var g in objects) Kill(g);
            objects.Clear();
            scenes.Clear();
            Prefabs.Clear();
            destroyQueue.Clear();
            routines.Clear();
            later.Clear();
            logged.Clear();
            pressNext.Clear();
            holding.Clear();
            SceneLoaded = null;
            pendingScene = null;
            activeScene = "";
            QuitRequested = false;
            Time.time = 0;
            Time.timeScale = 1;
            Random.seed = 0;
            Cursor.lockState = CursorLockMode.None;
            Physics.Reset();
        }

        internal static void Quit() => QuitRequested = true;
    }
}
