// Stand-in for the Unity engine: MonoBehaviour (coroutines, Invoke by name) and the yield instructions; EngineHost.Frame runs them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Runs the routine up to its first yield now; the frame loop resumes it.
        public Coroutine StartCoroutine(IEnumerator routine) => Launch(routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            var m = EngineHost.FindMethod(GetType(), methodName, 0);
            if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started: no such method on {GetType().Name}."); return null; }
            return Launch((IEnumerator)m.Invoke(this, null), methodName);
        }

        Coroutine Launch(IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name ?? this.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, name = name };
            co.stack.Push(routine);
            coroutines++;
            EngineHost.coroutines.Add(co);
            co.Step();
            return co;
        }

        // Stops the coroutines started by that method name.
        public void StopCoroutine(string methodName) => EngineHost.StopCoroutines(this, c => c.name == methodName);
        public void StopAllCoroutines() => EngineHost.StopCoroutines(this, c => true);

        // Calls the method (any accessibility) after `time` seconds of game time.
        public void Invoke(string methodName, float time) => EngineHost.invokes.Add((this, methodName, EngineHost.now + time));
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Waits while keepWaiting is true, checked once a frame after Update.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> _predicate;
        public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting => !_predicate();
    }

    // A running coroutine: a stack of enumerators (nested routines) and what the top one waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int waitFrame;
        internal double waitTime;
        internal bool endOfFrame, done;
        internal Coroutine waitFor;

        internal bool Ready => !done && !endOfFrame && waitFrame <= EngineHost.frame && EngineHost.now >= waitTime - 1e-6 && (waitFor == null || waitFor.done);

        internal void Stop()
        {
            if (done) return;
            done = true;
            owner.coroutines--;
        }

        internal void Step()
        {
            endOfFrame = false; waitFor = null; waitTime = 0;
            while (!done && stack.Count > 0)
            {
                var e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception x) { EngineHost.Report(x); Stop(); return; }
                if (!more) { stack.Pop(); continue; }
                waitFrame = EngineHost.frame + 1;
                switch (e.Current)
                {
                    case WaitForSeconds w: waitTime = EngineHost.now + w.seconds; return;
                    case WaitForEndOfFrame _: endOfFrame = true; return;
                    case Coroutine c: waitFor = c; return;
                    case CustomYieldInstruction c: stack.Push(c); return;
                    case IEnumerator n: stack.Push(n); continue;
                    default: return;
                }
            }
            Stop();
        }
    }
}
