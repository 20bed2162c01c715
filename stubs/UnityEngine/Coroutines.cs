// Stand-in for the Unity engine: coroutines and yield instructions (null, WaitForSeconds,
// CustomYieldInstruction, nested IEnumerator, Coroutine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Waits while keepWaiting is true, checked when yielded and then once a frame.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        int waitFrame;
        double waitUntil;
        Coroutine waitFor;
        List<Coroutine> waiters;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            this.owner = owner;
            this.root = root;
            stack.Push(root);
        }

        internal bool Ready => !done && Time.frameCount > waitFrame && (waitFor == null || waitFor.done) && Time.timeD >= waitUntil - 1e-6;

        /// <summary>A routine that yielded this one goes on in the same frame that this one ends.</summary>
        void ResumeWaiters()
        {
            if (waiters == null) return;
            foreach (Coroutine w in waiters)
                if (!w.done && w.waitFor == this && !w.owner.destroyed)
                {
                    w.waitFor = null;
                    w.waitFrame = -1;
                    w.Advance();
                }
            waiters = null;
        }

        /// <summary>Runs the routine until its next yield that waits, or its end.</summary>
        internal void Advance()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (System.Exception e)
                {
                    EngineHost.Report(e);
                    done = true;
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; ResumeWaiters(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                waitFrame = Time.frameCount;
                waitUntil = y is WaitForSeconds w ? Time.timeD + w.seconds : 0;
                waitFor = y as Coroutine;
                if (waitFor != null && !waitFor.done) (waitFor.waiters ??= new List<Coroutine>()).Add(this);
                return;
            }
        }
    }
}
