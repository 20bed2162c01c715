// Stand-in for the Unity engine: the player loop that the host drives (frames, lifecycle calls,
// Destroy, Instantiate, prefabs, application pause and focus).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool building;

        /// <summary>Exceptions thrown by game callbacks and coroutines (logged and swallowed, as Unity does); cleared by Reset.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>One frame: scene load, Start, Update, coroutines, physics (FixedUpdate, bodies, contacts), LateUpdate, destroys, input edges.</summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.BeginFrame(deltaTime);
            SceneManager.FinishLoad();
            foreach (MonoBehaviour mb in Live())
            {
                if (!mb.live || mb.started) continue;
                mb.started = true;
                if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
            }
            List<MonoBehaviour> list = Live();
            ForStarted(list, "Update");
            foreach (Coroutine c in routines.ToArray())
                if (c.Ready && !c.owner.destroyed) c.Advance();
            ForStarted(list, "FixedUpdate");
            Physics2D.Simulate(Time.deltaTime);
            ForStarted(list, "LateUpdate");
            routines.RemoveAll(c => c.done);
            for (int i = 0; i < 10 && destroyQueue.Count > 0; i++)
            {
                Object[] q = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in q) DestroyNow(o);
            }
            Input.EndFrame();
        }

        public static void Run(int frames, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        /// <summary>Drops every object (persistent ones too) without callbacks; keeps the registered scene builders.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.comps) c.destroyed = true;
            }
            objects.Clear();
            routines.Clear();
            destroyQueue.Clear();
            Exceptions.Clear();
            building = false;
            Time.Reset();
            Input.Reset();
            SceneManager.ResetState();
            Physics2D.ResetState();
        }

        /// <summary>Keeps go's hierarchy out of the scene: never updated or found, no lifecycle calls; Instantiate clones it into the scene.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            bool was = go.activeInHierarchy && !go.IsPrefab;
            if (was) Walk(go, false);
            go.prefab = true;
            return go;
        }

        public static void SendApplicationPause(bool paused) => Broadcast("OnApplicationPause", paused);

        public static void SendApplicationFocus(bool focus) => Broadcast("OnApplicationFocus", focus);

        static void Broadcast(string method, object arg) => ForStarted(Live(), method, arg, false);

        static List<MonoBehaviour> Live()
        {
            var l = new List<MonoBehaviour>();
            foreach (GameObject g in objects)
                foreach (Component c in g.comps)
                    if (c is MonoBehaviour mb && mb.live) l.Add(mb);
            return l;
        }

        static void ForStarted(List<MonoBehaviour> list, string method, object arg = null, bool startedOnly = true)
        {
            foreach (MonoBehaviour mb in list)
                if (mb.live && (mb.started || !startedOnly) && !mb.destroyed) Call(mb, method, arg);
        }

        sealed class Entry { public MethodInfo m; public int n; }
        static readonly Dictionary<(Type, string, bool), Entry> methods = new Dictionary<(Type, string, bool), Entry>();

        static Entry Find(Type t, string name, bool preferArg)
        {
            if (methods.TryGetValue((t, name, preferArg), out Entry e)) return e;
            e = null;
            for (Type x = t; x != null && x != typeof(MonoBehaviour) && e == null; x = x.BaseType)
            {
                foreach (MethodInfo mi in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    int n = mi.GetParameters().Length;
                    if (n > 1) continue;
                    if (e == null || (n == 1) == preferArg) e = new Entry { m = mi, n = n };
                }
            }
            methods[(t, name, preferArg)] = e;
            return e;
        }

        /// <summary>Calls the named method (private ones too), with arg when it takes one parameter.</summary>
        internal static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            Entry e = Find(mb.GetType(), name, arg != null);
            return e == null ? null : Invoke(mb, e, arg);
        }

        static object Invoke(MonoBehaviour mb, Entry e, object arg)
        {
            try { return e.m.Invoke(mb, e.n == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException x) { Report(x.InnerException); }
            catch (Exception x) { Report(x); }
            return null;
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void Send(GameObject g, string name, object value, bool hasArg)
        {
            if (!g.activeInHierarchy) return;
            bool found = false;
            foreach (Component c in g.comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                Entry e = Find(mb.GetType(), name, hasArg);
                if (e == null || (!hasArg && e.n == 1)) continue;
                found = true;
                Invoke(mb, e, value);
            }
            if (!found) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Attach(GameObject g, Component c) => (c.go = g).comps.Add(c);

        internal static void Added(Component c)
        {
            if (!(c is Behaviour b)) return;
            b.pending = building;
            if (building || c.go.IsPrefab || !c.go.activeInHierarchy) return;
            if (b is MonoBehaviour mb) { Awake(mb); Enable(mb); }
            else b.Switched(true);
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed || !mb.go.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (mb.live || !mb.en || mb.pending || mb.destroyed || !mb.awoken || !mb.go.activeInHierarchy || mb.go.IsPrefab) return;
            mb.live = true;
            Call(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.live) return;
            mb.live = false;
            Call(mb, "OnDisable");
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (g.activeInHierarchy != was && !g.IsPrefab) Walk(g, !was);
        }

        static void Walk(GameObject g, bool activate)
        {
            foreach (Component c in g.comps.ToArray())
            {
                if (!(c is Behaviour b) || b.pending) continue;
                if (!(b is MonoBehaviour mb)) { if (b.en) b.Switched(activate); }
                else if (activate) { Awake(mb); Enable(mb); }
                else { Disable(mb); mb.StopAllCoroutines(); }
            }
            foreach (Transform ch in g.transform.children.ToArray())
                if (ch.go.activeFlag) Walk(ch.go, activate);
        }

        /// <summary>After a scene builder: Awake then OnEnable for the built active objects.</summary>
        internal static void AwakePending()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
                foreach (Component c in g.comps)
                    if (c is Behaviour b && b.pending)
                    {
                        b.pending = false;
                        if (g.IsPrefab || !g.activeInHierarchy) continue;
                        if (b is MonoBehaviour mb) list.Add(mb);
                        else if (b.en) b.Switched(true);
                    }
            foreach (MonoBehaviour mb in list) Awake(mb);
            foreach (MonoBehaviour mb in list) Enable(mb);
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.destroyed || g.IsPrefab || !g.activeInHierarchy) continue;
                if (type == typeof(GameObject)) { yield return g; continue; }
                foreach (Component c in g.comps)
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj != null && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        internal static void DestroyScene()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parentT == null && !g.persistent) DestroyNow(g);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject g)
            {
                DestroyTree(g);
                g.transform.parentT?.children.Remove(g.transform);
                g.transform.parentT = null;
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb) EndBehaviour(mb);
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else if (!(obj is Component)) obj.destroyed = true;
        }

        static void EndBehaviour(MonoBehaviour mb)
        {
            Disable(mb);
            mb.StopAllCoroutines();
            if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
        }

        static void DestroyTree(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour mb) EndBehaviour(mb);
            foreach (Transform ch in g.transform.children.ToArray()) DestroyTree(ch.go);
            g.destroyed = true;
            foreach (Component c in g.comps) c.destroyed = true;
            objects.Remove(g);
        }

        internal static Object Clone(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<object, object> kv in map)
            {
                if (!(kv.Key is Component sc) || sc is Transform) continue;
                CopyFields(sc, kv.Value, sc.GetType(), map, 0);
                if (sc is Behaviour sb) ((Behaviour)kv.Value).en = sb.en;
                if (kv.Value is Behaviour nb) nb.pending = building;
            }
            root.transform.PlaceAtWorldOf(src.transform);
            if (!building && !root.IsPrefab && root.activeInHierarchy) Walk(root, true);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.activeFlag = src.activeFlag;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.CopyLocal(src.transform);
            foreach (Component c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(g, n);
                map[c] = n;
            }
            foreach (Transform ch in src.transform.children)
            {
                GameObject cg = CopyTree(ch.go, map);
                cg.transform.parentT = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        /// <summary>
        /// Copies what Unity serializes: public and [SerializeField] fields, not [NonSerialized], readonly or
        /// non-serializable ones. Stand-in types (this library) copy all their fields. References into the
        /// cloned hierarchy point at the clones.
        /// </summary>
        static void CopyFields(object src, object dst, Type t, Dictionary<object, object> map, int depth)
        {
            for (; t != null && !engineBases.Contains(t); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!stub && (f.IsInitOnly || (!f.IsPublic && !f.IsDefined(typeof(SerializeField))))) continue;
                    if (CopyValue(f.GetValue(src), map, stub, depth, out object v)) f.SetValue(dst, v);
                }
            }
        }

        static bool CopyValue(object v, Dictionary<object, object> map, bool stub, int depth, out object r)
        {
            r = v;
            if (v == null || v is string) return true;
            if (v is Object o)
            {
                if (map.TryGetValue(o, out object m)) r = m;
                return true;
            }
            if (v is Delegate) return false;
            Type t = v.GetType();
            if (t.IsValueType) return true;
            if (depth > 10) return false;
            if (v is Array a)
            {
                if (a.Rank != 1) { r = a.Clone(); return stub; }
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    if (CopyValue(a.GetValue(i), map, stub, depth + 1, out object e)) n.SetValue(e, i);
                r = n;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    CopyValue(e, map, stub, depth + 1, out object x);
                    l.Add(x);
                }
                r = l;
                return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !t.FullName.StartsWith("System."))
            {
                object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, n, t, map, depth + 1);
                r = n;
                return true;
            }
            return stub;
        }
    }
}
