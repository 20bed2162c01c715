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

        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>Removes the object at the end of the frame (a component alone, or a GameObject with its children).</summary>
        public static void Destroy(Object obj) => EngineHost.QueueDestroy(obj);

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.persistent = true;
        }

        /// <summary>Clones the hierarchy; the clone's root sits at the original's world position, with no parent.</summary>
        public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Clone(original);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in EngineHost.FindAll(typeof(T))) return (T)o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Object o in EngineHost.FindAll(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}
