// Stand-in for the Unity engine: GameObject (activation, tag, layer, components, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds a GameObject's components, active flag, tag and layer, reads active and prefab state
    /// up the parent chain, and hands activation, added components and messages on to EngineHost.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeFlag = true;
        internal bool prefab;
        internal bool persistent;
        readonly Transform tr;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform => tr;
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            tr.go = this;
            comps.Add(tr);
            EngineHost.objects.Add(this);
        }

        public bool activeSelf => activeFlag;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentT)
                    if (!t.go.activeFlag) return false;
                return true;
            }
        }

        internal bool IsPrefab
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentT)
                    if (t.go.prefab) return true;
                return false;
            }
        }

        /// <summary>Activating runs Awake (first time) and OnEnable down the hierarchy; deactivating runs OnDisable and stops coroutines.</summary>
        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            EngineHost.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            EngineHost.Attach(this, c);
            EngineHost.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps)
                if (!c.destroyed && c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in comps)
                if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        /// <summary>Finds an active scene object by name, or by a path such as "Parent/Child" ("/Root/Child" from a root).</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            bool fromRoot = name.StartsWith("/");
            foreach (GameObject g in EngineHost.Active())
            {
                Transform t = g.tr;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.go.name == parts[i]) { t = t.parentT; i--; }
                if (i < 0 && (!fromRoot || t == null)) return g;
            }
            return null;
        }

        /// <summary>
        /// A method name that no component defines is skipped here without a message, unlike Unity,
        /// whose default SendMessage logs an error that it has no receiver.
        /// </summary>
        public void SendMessage(string methodName) => EngineHost.Send(this, methodName, null, false);

        public void SendMessage(string methodName, object value) => EngineHost.Send(this, methodName, value, true);
    }
}
