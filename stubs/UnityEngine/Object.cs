// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object
// (name, Destroy, Instantiate, FindObjectOfType, DontDestroyOnLoad, null checks of destroyed objects).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        static int count;
        internal readonly int id = ++count;
        string objName = "";

        public virtual string name { get => objName; set => objName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>Removes the object at the end of the frame (a component alone, or a GameObject with its children).</summary>
        public static void Destroy(Object obj) => EngineHost.QueueDestroy(obj);

        /// <summary>Keeps the root GameObject obj across LoadScene.</summary>
        public static void DontDestroyOnLoad(Object obj) => ((GameObject)obj).persistent = true;

        /// <summary>Clones the hierarchy; the clone's root sits at the original's world position, with no parent.</summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)EngineHost.Clone(original as GameObject);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T o in FindAll<T>()) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => new List<T>(FindAll<T>()).ToArray();

        static IEnumerable<T> FindAll<T>()
        {
            foreach (GameObject g in EngineHost.Active())
                foreach (Component c in g.comps)
                    if (!c.destroyed && c is T t) yield return t;
        }
    }

    public sealed class SerializeField : Attribute { }

    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}
