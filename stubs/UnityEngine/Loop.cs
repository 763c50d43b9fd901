// Stand-in for the game engine's player loop (UnityEngine): the clock, the life-cycle callbacks in the
// engine's order, coroutines, delayed destruction, scene loading and Instantiate's deep copy.
// EngineHost is the part the host program (example/) drives: scene builders, prefabs and frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class EngineHost
    {
        // Length of one frame in seconds (1/30 s unless set).
        public static float frameLength = 1f / 30;
        internal static readonly Dictionary<int, (string path, Action<int> build)> scenes = new Dictionary<int, (string, Action<int>)>();

        public static void AddScene(int buildIndex, string path, Action<int> build) => scenes[buildIndex] = (path, build);

        // Marks a hierarchy as a prefab: a template outside every scene that gets no callbacks.
        public static T Prefab<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? (obj as Component).gameObject;
            go.transform.root.gameObject.prefab = true;
            return obj;
        }

        // The objects of the scenes, kept ones included, in the order they were built.
        public static IEnumerable<GameObject> Objects() => Engine.LiveObjects();

        public static void LoadScene(int buildIndex) => Engine.Activate(buildIndex);

        public static void Step() => Engine.Frame();
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frameLength) Step();
        }
    }

    internal static class Engine
    {
        internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static bool building;

        internal static void Register(GameObject go) => objects.Add(go);
        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(InScene).ToList();
        static bool Live(GameObject go) => !building && InScene(go);
        static bool InScene(GameObject go) => !go.destroyed && !go.transform.root.gameObject.prefab;

        static MethodInfo Method(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (Type b = t; b != null && m == null && b != typeof(MonoBehaviour); b = b.BaseType)
                m = b.GetMethod(name, Flags | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null)
                    ?? b.GetMethods(Flags | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 1);
            return methods[(t, name)] = m;
        }

        internal static void Send(Component c, string name, object arg = null)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null) return;
            object r;
            try { r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return; }
            if (r is IEnumerator e2 && c is MonoBehaviour mb) StartCoroutine(mb, e2, null);
        }

        // As in the engine, an exception in a script is logged and ends only that call.
        internal static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n').FirstOrDefault());

        internal static void SendToObject(GameObject go, string name, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (b.onEnabled) Send(b, name, arg);
        }

        // Brings the callbacks of a hierarchy in line with its active state: Awake and OnEnable on
        // activation, OnDisable (and the end of its coroutines) on deactivation.
        internal static void Refresh(GameObject root)
        {
            if (!Live(root)) return;
            foreach (Transform t in root.transform.Walk())
            {
                GameObject go = t.gameObject;
                bool active = go.activeInHierarchy;
                foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (b.destroyed || go.destroyed) continue;
                    if (active && !b.awoken) { b.awoken = true; Send(b, "Awake"); }
                    if (b.destroyed || go.destroyed) continue;
                    bool on = go.activeInHierarchy && b.enabled;
                    if (on && !b.onEnabled) { b.onEnabled = true; Send(b, "OnEnable"); }
                    else if (!on && b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
                    if (!go.activeInHierarchy) StopCoroutines(b, c => true);
                }
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(Live).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.onEnabled && !b.destroyed).ToList();

        internal static void Frame()
        {
            Time.unscaledDeltaTime = EngineHost.frameLength;
            Time.deltaTime = EngineHost.frameLength * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var op in loads.ToList()) op.Tick();
            // As in the engine, Start runs once for each enabled behaviour on the first frame it
            // is live, before that frame's Update.
            foreach (var b in Behaviours()) if (!b.started && b.onEnabled) { b.started = true; Send(b, "Start"); }
            Physics.Step();
            foreach (var b in Behaviours()) if (b.started && b.onEnabled) Send(b, "Update");
            foreach (var c in coroutines.ToList()) if (!c.done && Ready(c)) Advance(c);
            foreach (var b in Behaviours()) if (b.started && b.onEnabled) Send(b, "LateUpdate");
            GUI.labels.Clear();
            foreach (var b in Behaviours()) if (b.started && b.onEnabled) Send(b, "OnGUI");
            foreach (var d in destroys.ToList()) if (d.at <= Time.time) { destroys.Remove(d); Destroy(d.obj); }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void ScheduleDestroy(Object obj, float t) => destroys.Add((obj, Time.time + t));

        static void Destroy(Object obj)
        {
            if (obj.destroyed) return;
            // Destroying a Transform here destroys its whole game object, where the engine refuses
            // the call and logs an error.
            if (obj is Transform tr) obj = tr.gameObject;
            if (obj is GameObject go)
            {
                foreach (Transform t in go.transform.Walk().Reverse())
                {
                    foreach (var c in t.gameObject.components.Skip(1).ToList()) Destroy(c);
                    t.gameObject.destroyed = t.destroyed = true;
                }
                go.transform._parent?.children.Remove(go.transform);
                go.transform._parent = null;
                objects.RemoveAll(g => g.destroyed);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
                    StopCoroutines(b, x => true);
                    if (b.awoken) Send(b, "OnDestroy");
                }
                c.destroyed = true;
                if (c is not Transform) c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, methodName = name };
            // On an inactive object this stub returns a finished, empty Coroutine without logging;
            // the engine logs an error that the coroutine couldn't be started.
            if (routine == null || !owner.gameObject.activeInHierarchy) return c;
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines) if (c.owner == (object)owner && which(c)) c.done = true;
        }

        static bool Ready(Coroutine c) => c.waiting switch
        {
            WaitForSeconds _ => Time.time >= c.waitUntil - 1e-5f,
            AsyncOperation op => op.isDone,
            Coroutine inner => inner.done,
            _ => true,
        };

        // Runs a coroutine up to its next yield.
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                c.waiting = top.Current;
                if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (top.Current is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
                return;
            }
        }

        // Replaces the scene: the old scene's objects go (but those kept by DontDestroyOnLoad and the
        // prefabs), the builder makes the new one, and only then do its objects get their callbacks.
        internal static void Activate(int buildIndex)
        {
            var (path, build) = EngineHost.scenes[buildIndex];
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.keep && !g.prefab && !g.destroyed).ToList())
                Destroy(go);
            int first = objects.Count;
            building = true;
            try { build(buildIndex); } finally { building = false; }
            foreach (var go in objects.Skip(first).Where(g => g.transform.parent == null).ToList()) Refresh(go);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int buildIndex = -1, frames;
        public bool allowSceneActivation = true;
        public virtual bool isDone { get; internal set; }
        public float progress { get; internal set; }

        // A scene load takes a few frames to reach 0.9, then activates once it is allowed to.
        internal void Tick()
        {
            // Progress here follows a fixed count of frames, 0.3 and 0.6 and then 0.9 on the third
            // Tick, not the real loading work as in the engine; activation waits at 0.9 until
            // allowSceneActivation is true, as in the engine.
            if (++frames < 3) { progress = 0.3f * frames; return; }
            progress = 0.9f;
            if (!allowSceneActivation) return;
            Engine.loads.Remove(this);
            Engine.Activate(buildIndex);
            progress = 1;
            isDone = true;
        }
    }

    namespace SceneManagement
    {
        public static class SceneManager
        {
            public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
            {
                var op = new AsyncOperation { buildIndex = sceneBuildIndex };
                Engine.loads.Add(op);
                return op;
            }
            /// <summary>
            /// A name that matches no added scene makes First throw InvalidOperationException here;
            /// the engine logs an error and returns null.
            /// </summary>
            public static AsyncOperation LoadSceneAsync(string sceneName) =>
                LoadSceneAsync(EngineHost.scenes.First(s => s.Value.path == sceneName || s.Value.path.EndsWith("/" + sceneName)).Key);
        }
    }

    // Instantiate: a deep copy of a hierarchy. Public and [SerializeField] fields of scripts (all
    // fields of the engine's own components), nested [Serializable] objects, arrays and lists are
    // copied; references into the copied hierarchy point at the copies.
    internal static class Copier
    {
        internal static T Instantiate<T>(T original, Transform parent, bool worldStays) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = Engine.building;
            Engine.building = true;
            GameObject copy;
            try
            {
                copy = CopyObject(src, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && c is not Transform) CopyFields(c, pair.Value, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Transform t) CopyFields(t, pair.Value, map);
                copy.name = src.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, worldStays);
                else { copy.transform.localPosition = src.transform.position; copy.transform.localRotation = src.transform.rotation; }
            }
            finally { Engine.building = wasBuilding; }
            Engine.Refresh(copy.transform.root.gameObject);
            return (T)map[original];
        }

        static GameObject CopyObject(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.active = src.active; go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Skip(1))
            {
                var nc = go.Add((Component)Activator.CreateInstance(c.GetType()));
                if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children)
            {
                var cc = CopyObject(child.gameObject, map);
                cc.transform._parent = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Engine.Flags | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    bool owned = t.Assembly == typeof(Object).Assembly;
                    if (!(engine && owned) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object v = CopyValue(f.GetValue(from), map);
                    if (v != Skip) f.SetValue(to, v);
                }
        }

        static readonly object Skip = new object();
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A null array, list or [Serializable] field stays null in the copy; the engine's
            // serializer gives such fields a new empty instance instead.
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            // Plain delegate fields are copied and remapped here, while the engine does not
            // serialize them, so its copy would leave them at their default.
            if (v is Delegate d) return Remap(d, map);
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), map); na.SetValue(e == Skip ? null : e, i); }
                return na;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in list) { var e = CopyValue(x, map); nl.Add(e == Skip ? null : e); }
                return nl;
            }
            if (v.GetType().IsValueType) return v;
            if (!v.GetType().IsDefined(typeof(SerializableAttribute), false) || v.GetType().Namespace?.StartsWith("System") == true) return Skip;
            // The map makes two fields that share one nested object share one copy too; the engine
            // serializes such objects by value, so its copy gives each field its own object.
            if (map.TryGetValue(v, out var seen)) return seen;
            var n = Activator.CreateInstance(v.GetType(), true);
            map[v] = n;
            CopyFields(v, n, map);
            return n;
        }

        // A listener on a copied object is pointed at the copy, as the engine does with saved events.
        static Delegate Remap(Delegate d, Dictionary<object, object> map) => Delegate.Combine(d.GetInvocationList()
            .Select(x => x.Target != null && map.TryGetValue(x.Target, out var t) ? Delegate.CreateDelegate(x.GetType(), t, x.Method) : x).ToArray());
    }
}
