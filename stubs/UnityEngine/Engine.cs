// Stand-in for the Unity player loop (not part of Unity's API): the host and the tests drive it.
// It keeps the scene's objects, calls the behaviours' messages in Unity's order, runs one frame of
// fixed 1/60 s times Time.timeScale, and loads the scenes the host registered builders for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame advances game time by exactly this step. Unity's deltaTime instead follows
        /// the real time a frame took. Because of this, Run(1) here is always round(1 / (1/60)) =
        /// 60 frames, on any machine.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingLoad;
        static int loading;
        static float fixedTime;
        internal static bool buildingPrefab;

        /// <summary>Runs each frame after the coroutines: the tweens and MEC hook in here.</summary>
        public static event Action AfterUpdate;
        /// <summary>Runs on Reset: the replacements clear their own state.</summary>
        public static event Action OnReset;
        public static int Errors { get; private set; }
        public static int FrameCount { get; private set; }

        class Invocation { public MonoBehaviour target; public string method; public float at, repeat; }

        /// <summary>Destroys everything and clears the clock, input and timers (the tests' reset).</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList()) DestroyNow(g);
            objects.Clear(); toDestroy.Clear(); invokes.Clear(); coroutines.Clear();
            builders.Clear();
            pendingLoad = null; loading = 0; fixedTime = 0; Errors = 0; FrameCount = 0;
            Time.Reset();
            // Unity seeds its generator differently at each start. Here every reset restarts the
            // same seeded sequence, so runs after a reset draw the same numbers.
            Random.InitState(0);
            Input.Reset();
            Physics.Reset();
            Application.loadedLevelName = "";
            OnReset?.Invoke();
        }

        public static void RegisterScene(string name, Action builder) => builders[name] = builder;

        /// <summary>Makes a prefab: objects built inside are outside any scene, never found or updated.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            buildingPrefab = true;
            try { return build(); } finally { buildingPrefab = false; }
        }

        internal static void Register(GameObject g) { if (!g.prefab) { objects.Add(g); Changed(); } }

        // What is active changes only through the calls that bump this; the lists below are kept
        // until it changes.
        static int version, objectsVersion = -1, liveVersion = -1;
        static List<GameObject> activeObjects;
        static List<Behaviour> liveBehaviours;
        internal static int Version => version;
        internal static void Changed() => version++;

        /// <summary>The active objects of the loaded scenes, in creation order.</summary>
        public static IReadOnlyList<GameObject> Objects()
        {
            if (objectsVersion != version)
            {
                activeObjects = objects.Where(g => g.activeInHierarchy).ToList();
                objectsVersion = version;
            }
            return activeObjects;
        }

        /// <summary>Loads a scene now: every root object not kept is destroyed, then the builder runs.</summary>
        public static void LoadScene(string name)
        {
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
            Application.loadedLevelName = name;
            Console.WriteLine("scene: " + name);
            int first = objects.Count;
            loading++;
            try
            {
                if (builders.TryGetValue(name, out var build)) build();
                else Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder registered");
            }
            finally { loading--; }
            foreach (var g in objects.Skip(first).Where(g => g.transform.parent == null).ToList()) SyncTree(g);
        }

        internal static void RequestLoad(string name) => pendingLoad = name;

        // ---- life cycle -------------------------------------------------------------------------

        internal static void SyncTree(GameObject g)
        {
            Changed();
            if (loading > 0 || g.prefab) return;
            foreach (var t in g.transform.SelfAndDescendants().ToList())
                foreach (var c in t.gameObject.components.ToList()) Sync(c);
        }

        internal static void Sync(Component c)
        {
            Changed();
            if (!(c is Behaviour b) || loading > 0 || b.destroyed) return;
            GameObject g = b.gameObject;
            if (g.prefab) return;
            bool active = g.activeInHierarchy;
            if (active && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
            bool shouldLive = active && b.enabledField && !b.destroyed;
            if (shouldLive && !b.live) { b.live = true; Call(b, "OnEnable"); }
            else if (!shouldLive && b.live) { b.live = false; Call(b, "OnDisable"); }
        }

        internal static MethodInfo Find(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (Type k = t; k != null && k != typeof(MonoBehaviour) && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return methods[(t, name)] = m;
        }

        /// <summary>Calls a message by name at any access level; an exception is logged, as Unity does.</summary>
        internal static object Call(Component b, string name, object[] args = null)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            object[] a = ps.Length == 0 ? null : ps.Select((p, i) => args != null && i < args.Length ? args[i] : p.DefaultValue).ToArray();
            try
            {
                object r = m.Invoke(b, a);
                if (r is IEnumerator e && m.ReturnType == typeof(IEnumerator)) StartCoroutine((MonoBehaviour)b, e);
                return r;
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException); return null; }
        }

        public static void LogException(Exception ex)
        {
            Errors++;
            Console.WriteLine("Exception: " + ex);
        }

        static List<Behaviour> Live()
        {
            if (liveVersion != version)
            {
                liveBehaviours = Objects().SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.live).ToList();
                liveVersion = version;
            }
            return liveBehaviours;
        }

        static void Message(string name)
        {
            foreach (var b in Live()) if (b.live && b.started && !Pending(b)) Call(b, name);
        }

        static bool Pending(Component c) => toDestroy.Any(d => d.at <= Time.time && (d.obj == c || d.obj == c.gameObject));

        // ---- the frame --------------------------------------------------------------------------

        /// <summary>Runs one frame: fixed steps, Start, Update, coroutines, timers, tweens, LateUpdate,
        /// OnGUI, then the destroys and a requested scene load.</summary>
        public static void Frame()
        {
            FrameCount++;
            Time.Advance(FrameTime);
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedTime -= Time.fixedDeltaTime;
                Message("FixedUpdate");
                Physics.Step();
            }
            foreach (var b in Live())
                if (b.live && !b.started && !Pending(b)) { b.started = true; Call(b, "Start"); }
           
            Message("Update");
            RunCoroutines();
            RunInvokes();
            AfterUpdate?.Invoke();
            Message("LateUpdate");
            Message("OnGUI");
            EndOfFrame();
            Input.EndFrame();
        }

        static void EndOfFrame()
        {
            DestroyDue();
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                LoadScene(name);
                DestroyDue();
            }
        }

        /// <summary>Runs frames for the given seconds of game time at the current time scale.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n; i++) Frame();
        }

        // ---- destroy ----------------------------------------------------------------------------

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            toDestroy.Add((obj, Time.time + t));
        }

        static void DestroyDue()
        {
            var due = toDestroy.Where(d => d.at <= Time.time + 1e-6f).ToList();
            toDestroy.RemoveAll(due.Contains);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            Changed();
            if (obj is GameObject g)
            {
                foreach (var t in g.transform.SelfAndDescendants().Reverse().ToList())
                {
                    foreach (var c in t.gameObject.components.ToList()) Dispose(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                g.transform.parentField?.children.Remove(g.transform);
                g.transform.parentField = null;
            }
            else if (obj is Component c && !(c is Transform))
            {
                Dispose(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Dispose(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.live) { b.live = false; Call(b, "OnDisable"); }
                if (b.awoken) Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- Instantiate ------------------------------------------------------------------------

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            loading++;
            GameObject copy;
            try { copy = Clone(src, map); }
            finally { loading--; }
            copy.name = src.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform)) Remap(pair.Key, c, map);
            SyncTree(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
        {
            bool wasPrefab = buildingPrefab;
            buildingPrefab = false;
            var g = new GameObject(src.name);
            buildingPrefab = wasPrefab;
            if (src.transform is RectTransform) g.AddComponent<RectTransform>();
            g.tag = src.tag; g.layer = src.layer; g.activeSelfField = src.activeSelfField;
            Transform parent = g.transform.parentField;
            g.transform.CopyFrom(src.transform);
            g.transform.parentField = parent;
            map[src] = g; map[src.transform] = g.transform;
            foreach (var c in src.components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObject = g;
                if (c is Behaviour b) ((Behaviour)cc).enabledField = b.enabledField;
                g.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in src.transform.children)
            {
                var cg = Clone(child.gameObject, map);
                cg.transform.parentField = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        /// <summary>Copies the serialized fields (public or [SerializeField]); references into the copied
        /// hierarchy are pointed at the copy.</summary>
        static void Remap(Object from, Component to, Dictionary<Object, Object> map)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // The engine's own components (renderers, colliders, UI) keep their state in public members.
                bool engine = IsEngineType(t);
                foreach (var f in t.GetFields(all))
                    if ((f.IsPublic || !engine && f.GetCustomAttribute<SerializeField>() != null) && !f.IsInitOnly
                        && f.GetCustomAttribute<NonSerializedAttribute>() == null)
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                // Their values are auto-properties; a computed one (Rigidbody.position) is not state.
                if (engine)
                    foreach (var p in t.GetProperties(all))
                        if (p.SetMethod?.IsPublic == true && t.GetField("<" + p.Name + ">k__BackingField", all) != null)
                            p.SetValue(to, CopyValue(p.GetValue(from), map));
            }
        }

        /// <summary>Unity's own components (renderers, colliders, UI), as against scripts.</summary>
        static bool IsEngineType(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

        /// <summary>As Unity's serializer does for a script's serialized fields: a list, an array or a
        /// [Serializable] class left null is made empty.</summary>
        internal static void Serialize(Component c)
        {
            if (IsEngineType(c.GetType())) return;
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.IsInitOnly || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)
                        || ft.IsClass && ft.GetCustomAttribute<SerializableAttribute>() != null && !typeof(Object).IsAssignableFrom(ft) && ft != typeof(string) && !typeof(Delegate).IsAssignableFrom(ft))
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(arr.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(CopyValue(x, map));
                    return list;
                // A plain class object is returned as the same reference. So a public
                // [Serializable] class field, or a Dictionary, is shared between the original and
                // the copy. Unity's Instantiate gives the copy its own [Serializable] instance and
                // does not copy a Dictionary at all.
                default: return v;
            }
        }

        // ---- Invoke and Unity coroutines --------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat) =>
            invokes.Add(new Invocation { target = b, method = method, at = Time.time + time, repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour b, string method) =>
            invokes.RemoveAll(i => i.target == b && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour b, string method) => invokes.Any(i => i.target == b && i.method == method);

        /// <summary>As in Unity, a pending invoke runs whether or not its object is active.</summary>
        static void RunInvokes()
        {
            foreach (var i in invokes.ToList())
            {
                if (i.target == null) { invokes.Remove(i); continue; }
                if (i.at > Time.time + 1e-6f) continue;
                if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
                Call(i.target, i.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            var c = new Coroutine { owner = b, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour b, string name = null)
        {
            foreach (var c in coroutines) if (c.owner == b && (name == null || c.methodName == name)) c.done = true;
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList()) if (c.wakeAt <= Time.time + 1e-6f && FrameCount >= c.wakeFrame && !(c.routine.Current is YieldInstruction y && y.KeepWaiting)) Step(c);
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine c)
        {
            if (c.done || c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
                c.wakeFrame = FrameCount + 1;
                // In Unity, a WaitForFixedUpdate or WaitForEndOfFrame resumes at its own point in
                // the frame. Here every yielded value except WaitForSeconds resumes on the next
                // frame, right after Update. The one exception is a YieldInstruction whose
                // KeepWaiting holds, which keeps the coroutine waiting.
                c.wakeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : float.MinValue;
            }
            catch (Exception ex) { c.done = true; LogException(ex); }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
