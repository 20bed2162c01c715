// Stand-in for the Unity engine: the player loop that the host drives (frames, lifecycle calls,
// Destroy, Instantiate, prefabs, application pause and focus).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs a simulated player loop over the shared objects and routines lists. Step plays one
    /// frame of lifecycle calls, coroutines and physics. Lifecycle methods are found by name
    /// through reflection and cached, and exceptions they throw are logged and kept in Exceptions.
    /// Destroy requests wait in a queue until the end of the frame, and Clone copies a hierarchy,
    /// its components and their fields into the scene.
    /// </summary>
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool building;

        /// <summary>Exceptions thrown by game callbacks and coroutines (logged and swallowed, as Unity does); cleared by Reset.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>One frame: scene load, Start, Update, coroutines, physics (bodies, contacts), LateUpdate, destroys, input edges.</summary>
        public static void Step(float deltaTime)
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
            // Physics is simulated here, after Update and the coroutines, whereas Unity runs its
            // physics step before Update in each frame.
            Physics2D.Simulate(Time.deltaTime);
            ForStarted(list, "LateUpdate");
            routines.RemoveAll(c => c.done);
            while (destroyQueue.Count > 0)
            {
                Object[] q = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in q) DestroyNow(o);
            }
            Input.EndFrame();
        }

        public static void Run(int frames, float deltaTime)
        {
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        /// <summary>Drops every object (persistent ones too) without callbacks; keeps the registered scene builders.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) Drop(g);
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
            foreach (Component c in g.comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                Entry e = Find(mb.GetType(), name, hasArg);
                if (e != null && (hasArg || e.n == 0)) Invoke(mb, e, value);
            }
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
                else End(mb);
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

        /// <summary>The active scene objects (prefabs left out), as Find and FindObjectOfType see them.</summary>
        internal static IEnumerable<GameObject> Active()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && !g.IsPrefab && g.activeInHierarchy) yield return g;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj != null) destroyQueue.Add(obj);
        }

        internal static void DestroyScene()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parentT == null && !g.persistent) DestroyNow(g);
        }

        /// <summary>
        /// A destroyed MonoBehaviour gets OnDisable and loses its coroutines, but no OnDestroy is
        /// called here or in DestroyTree, unlike Unity, which calls OnDestroy on a destroyed
        /// MonoBehaviour whose Awake had run.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject g)
            {
                DestroyTree(g);
                g.transform.parentT?.children.Remove(g.transform);
                g.transform.parentT = null;
                return;
            }
            var c = (Component)obj;
            if (c is MonoBehaviour mb) End(mb);
            c.destroyed = true;
            c.go.comps.Remove(c);
        }

        static void End(MonoBehaviour mb)
        {
            Disable(mb);
            mb.StopAllCoroutines();
        }

        static void DestroyTree(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour mb) End(mb);
            foreach (Transform ch in g.transform.children.ToArray()) DestroyTree(ch.go);
            Drop(g);
            objects.Remove(g);
        }

        static void Drop(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.comps) c.destroyed = true;
        }

        internal static GameObject Clone(GameObject src)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<object, object> kv in map)
                if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, map);
            root.transform.PlaceAtWorldOf(src.transform);
            if (!building && root.activeInHierarchy) Walk(root, true);
            return root;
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
                if (n is Behaviour b)
                {
                    b.en = ((Behaviour)c).en;
                    b.pending = building;
                }
            }
            foreach (Transform ch in src.transform.children)
            {
                GameObject cg = CopyTree(ch.go, map);
                cg.transform.parentT = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        /// <summary>
        /// Copies what Unity serializes: public and [SerializeField] fields, not [NonSerialized] or readonly
        /// ones. Stand-in types (this library) copy all their fields. References into the cloned hierarchy
        /// point at the clones.
        /// </summary>
        static void CopyFields(Component src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); !engineBases.Contains(t); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!stub && (f.IsInitOnly || (!f.IsPublic && !f.IsDefined(typeof(SerializeField))))) continue;
                    if (CopyValue(f.GetValue(src), map, stub, out object v)) f.SetValue(dst, v);
                }
            }
        }

        /// <summary>The value for the clone (arrays and lists copied); false where the field keeps its default (other objects of the game's types).</summary>
        static bool CopyValue(object v, Dictionary<object, object> map, bool stub, out object r)
        {
            r = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o)
            {
                if (map.TryGetValue(o, out object m)) r = m;
                return true;
            }
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    if (CopyValue(a.GetValue(i), map, stub, out object e)) n.SetValue(e, i);
                r = n;
                return true;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list)
                {
                    CopyValue(e, map, stub, out object x);
                    l.Add(x);
                }
                r = l;
                return true;
            }
            // Objects of other types, such as instances of a [Serializable] class, give false, so
            // a cloned field keeps the value its constructor set; Unity instead deep-copies such
            // serialized fields. In a copied array these items stay null, and in a copied List the
            // same instance is added.
            return stub;
        }
    }
}
