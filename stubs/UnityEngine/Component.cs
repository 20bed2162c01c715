// Stand-in for the Unity engine: Component, Behaviour (enabled) and MonoBehaviour (coroutines).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go.name; set => go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool en = true, pending;

        /// <summary>Toggling runs OnEnable/OnDisable on an active MonoBehaviour, Switched on another behaviour.</summary>
        public bool enabled
        {
            get => en;
            set
            {
                if (en == value) return;
                en = value;
                if (this is MonoBehaviour mb)
                {
                    if (value) EngineHost.Enable(mb);
                    else EngineHost.Disable(mb);
                }
                else if (!pending && go != null && !go.IsPrefab && go.activeInHierarchy) Switched(value);
            }
        }

        /// <summary>
        /// A behaviour other than a MonoBehaviour going live (on: enabled, its object activated, built
        /// or instantiated) or out (off: disabled or its object deactivated).
        /// </summary>
        internal virtual void Switched(bool on) { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        /// <summary>Runs the routine at once up to its first yield; on an inactive object logs an error and returns null.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (go == null || !go.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (go != null ? go.name : "") + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            EngineHost.routines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopCoroutine(IEnumerator routine) => Stop(c => c.root == routine);

        public void StopAllCoroutines() => Stop(c => true);

        void Stop(System.Predicate<Coroutine> match)
        {
            foreach (Coroutine c in EngineHost.routines)
                if (c.owner == this && match(c)) c.done = true;
        }
    }
}
