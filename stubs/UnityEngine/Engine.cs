// Stand-in for the Unity player loop (not Unity's code). Engine.Frame() runs one frame: Start for new
// behaviours, Update, coroutines, Invoke, LateUpdate, OnGUI, then the Destroy calls of the frame.
// The host and the tests drive time with it; each frame advances Time by the step given.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public Coroutine handle = new Coroutine();
            public Func<bool> ready;
        }

        sealed class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public float at, repeat;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Seconds that one Frame() call advances Time by, where no step is given.</summary>
        public static float step = 1f / 30f;

        public static void Frame() { Frame(step); }

        public static void Frame(float dt)
        {
            Time.frameCount++;
            // Real time moves by the step given, not by the wall clock as in Unity, so
            // realtimeSinceStartup follows only the frames that are driven.
            Time.realtimeSinceStartup += dt;
            // Unity caps deltaTime at Time.maximumDeltaTime, a third of a second by default; here
            // a long step passes whole into deltaTime and Time.time.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            RunStarts();
            foreach (MonoBehaviour mb in Behaviours()) if (Live(mb) && mb.started) Call(mb, "Update", null);
            RunStarts();
            foreach (Routine r in routines.ToArray()) if (routines.Contains(r) && r.ready()) Step(r);
            foreach (Timer t in timers.ToArray())
            {
                if (!timers.Contains(t) || t.at > Time.time) continue;
                if (t.repeat > 0) t.at += t.repeat; else timers.Remove(t);
                if (t.owner) Invoke(t.owner, t.method, null);
                else timers.Remove(t);
            }
            foreach (MonoBehaviour mb in Behaviours()) if (Live(mb) && mb.started) Call(mb, "LateUpdate", null);
            // OnGUI runs once a frame here, while Unity calls it once for each GUI event, at least
            // a layout and a repaint pass every frame.
            foreach (MonoBehaviour mb in Behaviours()) if (Live(mb) && mb.started) Call(mb, "OnGUI", null);
            GUI.pressed = null;
            // what an OnDestroy destroys goes in the same frame
            while (toDestroy.Count > 0)
            {
                Object[] now = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in now) DestroyNow(o);
            }
        }

        /// <summary>Runs frames until the condition holds or the count runs out; says whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>();
        }

        internal static void Register(GameObject g) { objects.Add(g); }

        internal static IEnumerable<GameObject> LiveObjects() { return objects.ToArray().Where(g => !g.destroyed); }

        static void RunStarts()
        {
            while (toStart.Count > 0)
            {
                MonoBehaviour[] now = toStart.ToArray();
                toStart.Clear();
                foreach (MonoBehaviour mb in now)
                {
                    if (mb.started || !Live(mb)) continue;
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }
        }

        // ---- life cycle ----

        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake", null);
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Enable(mb);
        }

        static void Enable(MonoBehaviour mb)
        {
            Call(mb, "OnEnable", null);
            if (!mb.started) toStart.Add(mb);
        }

        static void Disable(MonoBehaviour mb)
        {
            Call(mb, "OnDisable", null);
        }

        internal static void EnabledChanged(MonoBehaviour mb, bool value)
        {
            // Setting enabled on a behaviour that has not woken runs Awake here even when its
            // object is inactive, whereas Unity waits for the object to become active before
            // calling Awake.
            if (!mb.awoken) Wake(mb);
            else if (value) Enable(mb);
            else Disable(mb);
        }

        // the objects under g (g included) that are active when g is, whatever g's own flag
        static IEnumerable<GameObject> ActiveUnder(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToArray())
                if (c.gameObject.activeSelf)
                    foreach (GameObject d in ActiveUnder(c.gameObject)) yield return d;
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (was == now) return;
            foreach (GameObject d in ActiveUnder(g).ToArray())
                foreach (MonoBehaviour mb in d.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.destroyed) continue;
                    if (now)
                    {
                        if (!mb.awoken) Wake(mb);
                        else if (mb.enabled) Enable(mb);
                    }
                    else
                    {
                        if (mb.awoken && mb.enabled) Disable(mb);
                        StopCoroutines(mb, r => true);
                    }
                }
        }

        internal static void Destroy(Object o, bool immediate)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (immediate) DestroyNow(o);
            else if (!toDestroy.Contains(o)) toDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject)
            {
                GameObject g = (GameObject)o;
                // every OnDestroy of the tree runs before its objects go: an OnDestroy still reaches the children
                Transform[] tree = g.transform.SelfAndDescendants().Reverse().ToArray();
                foreach (Transform t in tree)
                    foreach (Component c in t.gameObject.components.ToArray()) DestroyComponent(c);
                foreach (Transform t in tree)
                {
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            }
            else if (o is Component)
            {
                DestroyComponent((Component)o);
                ((Component)o).gameObject.components.Remove((Component)o);
            }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.destroyed)
            {
                if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Disable(mb);
                if (mb.awoken) Call(mb, "OnDestroy", null);
                StopCoroutines(mb, r => true);
                CancelInvoke(mb, null);
            }
            c.destroyed = true;
        }

        // ---- messages ----

        static MethodInfo Method(Type type, string name, bool withArg)
        {
            string key = type.FullName + "." + name + (withArg ? "/1" : "/0");
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                MethodInfo[] found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).ToArray();
                m = found.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? found.FirstOrDefault();
            }
            methods[key] = m;
            return m;
        }

        /// <summary>Calls a method by name as SendMessage does; an IEnumerator result is started as a coroutine.</summary>
        internal static bool Call(Component c, string name, object arg)
        {
            MethodInfo m = Method(c.GetType(), name, arg != null);
            if (m == null) return false;
            object r = Run(c, m, arg);
            if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
            return true;
        }

        internal static object Invoke(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Method(mb.GetType(), name, arg != null);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                return null;
            }
            return Run(mb, m, arg);
        }

        static object Run(Component c, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new object[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
        {
            if (e == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { owner = owner };
            r.stack.Push(e);
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        static void Step(Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    more = false;
                    r.stack.Clear();
                }
                if (!routines.Contains(r)) return;
                if (!more)
                {
                    if (r.stack.Count > 0) r.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    r.stack.Push((IEnumerator)y);
                    continue;
                }
                int frame = Time.frameCount;
                if (y is WaitForSeconds)
                {
                    float at = Time.time + ((WaitForSeconds)y).seconds;
                    r.ready = () => Time.time >= at;
                }
                else if (y is Coroutine)
                {
                    Coroutine c = (Coroutine)y;
                    r.ready = () => c.done;
                }
                else if (y is WWW)
                {
                    WWW w = (WWW)y;
                    r.ready = () => w.isDone;
                }
                else r.ready = () => Time.frameCount > frame;
                return;
            }
            r.handle.done = true;
            routines.Remove(r);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Routine, bool> which)
        {
            foreach (Routine r in routines.Where(x => x.owner == (object)owner && which(x)).ToArray())
            {
                routines.Remove(r);
                r.handle.done = true;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            timers.Add(new Timer { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            timers.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return timers.Any(t => t.owner == (object)owner && (method == null || t.method == method));
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original)
        {
            if (original is Component) return CloneTree(((Component)original).gameObject)[original];
            if (original is GameObject) return CloneTree((GameObject)original)[original];
            Object copy = original.Copy();
            copy.name = original.name;
            return copy;
        }

        static Dictionary<Object, Object> CloneTree(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyObject(original, null, map);
            root.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map.ToArray())
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
            if (root.activeInHierarchy)
                foreach (GameObject g in ActiveUnder(root).ToArray())
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                        if (!mb.destroyed) Wake(mb);
            return map;
        }

        static GameObject CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name, false);
            g.SetActiveFlag(src.activeSelf);
            g.layer = src.layer;
            g.tag = src.tag;
            map[src] = g;
            Transform t = g.transform, st = src.transform;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            if (parent != null) t.AttachTo(parent);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                map[c] = n;
                if (c is Behaviour) ((Behaviour)n).SetEnabledFlag(((Behaviour)c).enabled);
            }
            foreach (Transform ct in st.children) CopyObject(ct.gameObject, t, map);
            return g;
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    Type ft = f.FieldType;
                    if (typeof(Delegate).IsAssignableFrom(ft) || ft.IsInterface) continue;
                    if (ft.IsGenericType && ft.GetGenericTypeDefinition() != typeof(List<>)) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (!ReferenceEquals(o, null)) { Object n; return map.TryGetValue(o, out n) ? n : v; }
            Array a = v as Array;
            if (a != null)
            {
                Array c = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) c.SetValue(Remap(a.GetValue(i), map), i);
                return c;
            }
            IList l = v as IList;
            if (l != null && v.GetType().IsGenericType)
            {
                IList c = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) c.Add(Remap(e, map));
                return c;
            }
            // A field holding a class instance that is not a Unity Object comes back unchanged, so
            // the original and the clone share that instance, whereas Unity's Instantiate gives
            // the clone its own copy of a serializable class.
            return v;
        }

        // in the loaded assemblies, then in those they reference that are not loaded yet (as Unity has every
        // script assembly loaded)
        internal static Type FindType(string name)
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = asm.GetType(name) ?? asm.GetType("UnityEngine." + name);
                if (t != null) return t;
            }
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                foreach (AssemblyName r in asm.GetReferencedAssemblies())
                {
                    if (AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == r.Name)) continue;
                    try
                    {
                        Type t = Assembly.Load(r).GetType(name);
                        if (t != null) return t;
                    }
                    catch (System.IO.IOException) { }
                }
            return null;
        }
    }
}
