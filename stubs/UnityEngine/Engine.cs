// Stand-in for Unity's player loop (no Unity here): life-cycle messages in Unity's order, coroutines, Instantiate's
// copy of a hierarchy, and Time. Host.cs drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Delta;
        internal static bool s_InFixed;

        // Inside FixedUpdate, deltaTime is the fixed step's, as in Unity.
        public static float deltaTime => s_InFixed ? Engine.FixedStep : s_Delta;
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public sealed class WaitForEndOfFrame { }

    internal static class Engine
    {
        /// <summary>
        /// The fixed step is a constant 0.02 s here; Unity's is Time.fixedDeltaTime, 0.02 by
        /// default but settable.
        /// </summary>
        internal const float FixedStep = 0.02f;

        internal static readonly List<GameObject> AllObjects = new List<GameObject>();
        internal static readonly List<Collider2D> Colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> Bodies = new List<Rigidbody2D>();
        static readonly List<Routine> s_Routines = new List<Routine>();
        static readonly List<MonoBehaviour> s_Fixed = new List<MonoBehaviour>(), s_Update = new List<MonoBehaviour>(),
            s_Late = new List<MonoBehaviour>();
        static List<MonoBehaviour> s_ToStart = new List<MonoBehaviour>();
        static double s_FixedAcc;
        static GameObject s_PrefabRoot;

        // Prefabs (Resources) sit under this inactive, hidden root: they never wake, and Roots() leaves it out.
        internal static GameObject PrefabRoot =>
            s_PrefabRoot ??= new GameObject("(prefabs)") { _activeSelf = false, _hidden = true };

        // ---- messages ----

        sealed class Msgs
        {
            internal MethodInfo awake, onEnable, start, fixedUpdate, update, lateUpdate, quit, pause, mouseUp;
        }

        static readonly Dictionary<Type, Msgs> s_Msgs = new Dictionary<Type, Msgs>();

        static Msgs M(MonoBehaviour b)
        {
            Type t = b.GetType();
            if (!s_Msgs.TryGetValue(t, out Msgs m))
                s_Msgs[t] = m = new Msgs
                {
                    awake = Find(t, "Awake"), onEnable = Find(t, "OnEnable"), start = Find(t, "Start"),
                    fixedUpdate = Find(t, "FixedUpdate"), update = Find(t, "Update"), lateUpdate = Find(t, "LateUpdate"),
                    quit = Find(t, "OnApplicationQuit"), pause = Find(t, "OnApplicationPause", typeof(bool)),
                    mouseUp = Find(t, "OnMouseUp"),
                };
            return m;
        }

        static MethodInfo Find(Type t, string name, params Type[] args)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                    BindingFlags.DeclaredOnly, null, args, null);
                if (mi != null) return mi;
            }
            return null;
        }

        static void Send(MonoBehaviour b, MethodInfo mi, object arg = null)
        {
            if (mi == null) return;
            try
            {
                object r = mi.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
                if (r is IEnumerator e) StartCoroutine(b, e);
            }
            catch (Exception e) { Host.Report(e); }
        }

        static Action Del(MonoBehaviour b, MethodInfo mi) =>
            mi != null && mi.ReturnType == typeof(void) ? (Action)Delegate.CreateDelegate(typeof(Action), b, mi) : null;

        internal static void SendQuit(MonoBehaviour b) => Send(b, M(b).quit);
        internal static void SendPause(MonoBehaviour b, bool paused) => Send(b, M(b).pause, paused);
        internal static void SendMouseUp(MonoBehaviour b) => Send(b, M(b).mouseUp);

        // ---- components and activation ----

        internal static bool CanAutoAdd(Type t) => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(MonoBehaviour);

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c._go = go;
            InitEmpty(c);
            go._components.Add(c);
            c.Attached();
            if (c is MonoBehaviour b && go.activeInHierarchy) WakeAndEnable(b);
            return c;
        }

        // Awake once; then OnEnable when enabled and its object is still active (Awake may have deactivated it).
        static void WakeAndEnable(MonoBehaviour b)
        {
            if (!b._awoken) Wake(b);
            if (b._enabled && !b._onEnabled && b._go.activeInHierarchy) Enable(b);
        }

        static void Wake(MonoBehaviour b)
        {
            b._awoken = true;
            Msgs m = M(b);
            if ((b._fixedUpdate = Del(b, m.fixedUpdate)) != null) s_Fixed.Add(b);
            if ((b._update = Del(b, m.update)) != null) s_Update.Add(b);
            if ((b._lateUpdate = Del(b, m.lateUpdate)) != null) s_Late.Add(b);
            Send(b, m.awake);
        }

        // Start waits for the first frame phase in which the script is enabled on an active object.
        static void Enable(MonoBehaviour b)
        {
            b._onEnabled = true;
            if (!b._started) s_ToStart.Add(b);
            Send(b, M(b).onEnable);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (now && !was) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour b && !b._destroyed) WakeAndEnable(b);
            }
            foreach (Transform t in go.transform._children.ToArray())
                if (t._go._activeSelf && !t._go._destroyed && go.activeInHierarchy) Activate(t._go);
        }

        // The game has no OnDisable: its scripts are marked disabled and their coroutines stop.
        static void Deactivate(GameObject go)
        {
            foreach (Component c in go._components)
                if (c is MonoBehaviour b)
                {
                    StopRoutines(b);
                    b._onEnabled = false;
                }
            foreach (Transform t in go.transform._children)
                if (t._go._activeSelf) Deactivate(t._go);
        }

        // As Unity does for serialised fields: public or [SerializeField] strings, arrays, Lists and curves start empty.
        static readonly Dictionary<Type, FieldInfo[]> s_EmptyFields = new Dictionary<Type, FieldInfo[]>();

        static void InitEmpty(Component c)
        {
            Type t = c.GetType();
            if (!s_EmptyFields.TryGetValue(t, out FieldInfo[] fs))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                foreach (FieldInfo f in Fields(t))
                {
                    Type ft = f.FieldType;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (ft == typeof(string) || ft == typeof(AnimationCurve) || ft.IsArray && ft.GetArrayRank() == 1 ||
                        ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) list.Add(f);
                }
                s_EmptyFields[t] = fs = list.ToArray();
            }
            foreach (FieldInfo f in fs)
            {
                if (f.GetValue(c) != null) continue;
                Type ft = f.FieldType;
                f.SetValue(c, ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
            }
        }

        // ---- the frame ----

        internal static void Frame(float dt)
        {
            Time.unscaledDeltaTime = dt;
            Time.s_Delta = dt * Time.timeScale;
            RunStarts();
            s_FixedAcc += Time.s_Delta;
            // Any number of fixed steps run per frame here, e.g. five for a 0.1 s frame, with no
            // cap; Unity limits the time caught up in one frame by Time.maximumDeltaTime.
            while (s_FixedAcc >= FixedStep - 1e-6)
            {
                s_FixedAcc -= FixedStep;
                Time.s_InFixed = true;
                RunStarts();
                Run(s_Fixed, 0);
                Physics2D.Step(FixedStep);
                Time.s_InFixed = false;
            }
            RunStarts();
            Run(s_Update, 1);
            DG.Tweening.TweenRunner.Tick(Time.s_Delta);
            Run(s_Late, 2);
            ResumeAtEndOfFrame();
        }

        static void RunStarts()
        {
            if (s_ToStart.Count == 0) return;
            List<MonoBehaviour> pending = s_ToStart;
            s_ToStart = new List<MonoBehaviour>();
            foreach (MonoBehaviour b in pending)
            {
                if (b._started || !b.isActiveAndEnabled) continue;
                b._started = true;
                Send(b, M(b).start);
            }
        }

        static void Run(List<MonoBehaviour> list, int which)
        {
            int n = list.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour b = list[i];
                if (!b._started || !b._enabled || !b._go.activeInHierarchy) continue;
                try { (which == 0 ? b._fixedUpdate : which == 1 ? b._update : b._lateUpdate)(); }
                catch (Exception e) { Host.Report(e); }
            }
        }

        // ---- coroutines ----

        // The game's one coroutine (MapRoot's IEnumerator Start) yields only WaitForEndOfFrame: each yield resumes at the
        // end of the frame, after LateUpdate (one started or resumed there waits for the next frame's end).
        sealed class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator routine;
            internal bool done;
        }

        static void StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            Routine r = new Routine { owner = b, routine = routine };
            s_Routines.Add(r);
            Step(r);
        }

        /// <summary>
        /// The yielded value is never read: every yield, whether null, WaitForSeconds or anything
        /// else, resumes at the next end of frame. In Unity, null resumes after the next Update and
        /// WaitForSeconds waits its time.
        /// </summary>
        static void Step(Routine r)
        {
            try { r.done = !r.routine.MoveNext(); }
            catch (Exception e) { r.done = true; Host.Report(e); }
        }

        static void ResumeAtEndOfFrame()
        {
            int n = s_Routines.Count;
            for (int i = 0; i < n; i++)
                if (!s_Routines[i].done) Step(s_Routines[i]);
            s_Routines.RemoveAll(r => r.done);
        }

        static void StopRoutines(MonoBehaviour b)
        {
            foreach (Routine r in s_Routines)
                if (ReferenceEquals(r.owner, b)) r.done = true;
        }

        // ---- reset ----

        // Every live object gone (the game has no OnDisable or OnDestroy), time back to 0; prefabs (Resources) stay.
        internal static void Reset()
        {
            foreach (GameObject go in Roots()) Kill(go);
            s_Routines.Clear();
            AllObjects.RemoveAll(g => g._destroyed);
            s_Fixed.RemoveAll(b => b._destroyed);
            s_Update.RemoveAll(b => b._destroyed);
            s_Late.RemoveAll(b => b._destroyed);
            s_ToStart.RemoveAll(b => b._destroyed);
            Colliders.RemoveAll(c => c._destroyed);
            Bodies.RemoveAll(c => c._destroyed);
            s_FixedAcc = 0;
            Time.s_Delta = Time.unscaledDeltaTime = 0f;
            Time.timeScale = 1f;
        }

        static void Kill(GameObject go)
        {
            go._destroyed = true;
            foreach (Component c in go._components) c._destroyed = true;
            foreach (Transform t in go.transform._children) Kill(t._go);
        }

        internal static List<GameObject> Roots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in AllObjects)
                if (!go._destroyed && !go._hidden && go.transform._parent == null) roots.Add(go);
            return roots;
        }

        internal static GameObject FindPath(string path)
        {
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in Roots())
            {
                if (go.name != first) continue;
                Transform t = slash < 0 ? go.transform : go.transform.FindExisting(path.Substring(slash + 1));
                if (t != null) return t._go;
            }
            return null;
        }

        // ---- Instantiate ----

        // The copy is a root at the original's world position and rotation, named "<name>(Clone)" as Unity names it.
        internal static GameObject Instantiate(GameObject original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject copy = CloneTree(original, map, sources);
            copy.name = original.name + "(Clone)";
            // Every instance field is copied here, private ones too. Unity's Instantiate copies
            // only serialised fields, so a private field without SerializeField is carried over
            // here but starts at its initial value in Unity.
            foreach (Component s in sources) CopyFields(s, map[s], map);
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            if (copy.activeInHierarchy) Activate(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject dst = new GameObject(src.name) { layer = src.layer, _activeSelf = src._activeSelf };
            RectTransform s = (RectTransform)src.transform, d = (RectTransform)dst.transform;
            map[src] = dst;
            map[s] = d;
            d.localPosition = s.localPosition;
            d.localRotation = s.localRotation;
            d.localScale = s.localScale;
            d.sizeDelta = s.sizeDelta;
            foreach (Component c in src._components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n._go = dst;
                dst._components.Add(n);
                map[c] = n;
                sources.Add(c);
                n.Attached();
            }
            foreach (Transform child in s._children)
                CloneTree(child._go, map, sources).transform.Link(d);
            return dst;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // Instance fields of every level below the engine's base classes, delegates left out.
        static FieldInfo[] Fields(Type t)
        {
            if (!s_Fields.TryGetValue(t, out FieldInfo[] fs))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type x = t; x != null && x != typeof(object) && x != typeof(Object) && x != typeof(Component) &&
                     x != typeof(Behaviour) && x != typeof(MonoBehaviour); x = x.BaseType)
                    foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
                s_Fields[t] = fs = list.ToArray();
            }
            return fs;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst)._enabled = b._enabled;
            foreach (FieldInfo f in Fields(src.GetType()))
                if (TryCopy(f.GetValue(src), map, out object v)) f.SetValue(dst, v);
        }

        // The copy of one field's value: references into the copied hierarchy point into the copy; arrays and Lists are
        // new ones; other objects of the game's own classes are copied field by field; delegates and other System objects
        // are not copied (the new component keeps what its constructor made), as Unity's serialisation would not.
        static bool TryCopy(object v, Dictionary<object, object> map, out object copy)
        {
            copy = v;
            if (v == null || v is string) return true;
            if (v is Object uo) { if (map.TryGetValue(uo, out object m)) copy = m; return true; }
            if (v is Delegate) return false;
            Type t = v.GetType();
            if (t.IsValueType) return true;
            if (map.TryGetValue(v, out object done)) { copy = done; return true; }
            if (v is Array a)
            {
                Type et = t.GetElementType();
                if (a.Rank > 1 || et.IsValueType || et == typeof(string)) { copy = a.Clone(); return true; }
                Array na = Array.CreateInstance(et, a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++)
                    if (TryCopy(a.GetValue(i), map, out object e)) na.SetValue(e, i);
                copy = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object e in (IList)v)
                    if (TryCopy(e, map, out object ne)) nl.Add(ne);
                copy = nl;
                return true;
            }
            if (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."))) return false;
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return true;
            // Any game class with a parameterless constructor is copied field by field, marked
            // [Serializable] or not, and an object met twice is copied once, so sharing is kept.
            // Unity copies only [Serializable] classes and gives each field its own copy.
            object clone = Activator.CreateInstance(t, true);
            map[v] = clone;
            CopyFields(v, clone, map);
            copy = clone;
            return true;
        }
    }
}
