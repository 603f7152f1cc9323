// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction, WaitForSeconds (scaled time),
// WaitForSecondsRealtime (unscaled time), WaitForEndOfFrame and CustomYieldInstruction.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string name;
        readonly Stack<IEnumerator> stack = new();
        internal object wait;
        internal bool done;
        int frame;
        double resumeAt;

        internal Coroutine(IEnumerator routine, MonoBehaviour owner, string name)
        {
            this.owner = owner;
            this.name = name;
            stack.Push(routine);
        }

        // Whether what it last yielded lets it go on now (null and unknown values: the next frame).
        internal bool Ready() => wait switch
        {
            Coroutine c => c.done,
            AsyncOperation a => a.isDone,
            WaitForEndOfFrame => true,
            WaitForSeconds => Time.frameCount > frame && Time.timeD >= resumeAt - 1e-6,
            _ => Time.frameCount > frame,
        };

        // Runs to the next yield; a yielded IEnumerator (CustomYieldInstruction too) runs nested, at once.
        internal void Advance()
        {
            while (stack.Count > 0 && !done)
            {
                bool moved;
                try { moved = stack.Peek().MoveNext(); }
                catch (Exception e) { Engine.LogException(e); break; }
                if (done) return;
                if (!moved) { stack.Pop(); continue; }
                var y = stack.Peek().Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                wait = y;
                frame = Engine.inFrame ? Time.frameCount : Time.frameCount - 1;
                if (y is WaitForSeconds w) resumeAt = Time.timeD + w.seconds;
                return;
            }
            done = true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float seconds;
        double until = -1;

        public WaitForSecondsRealtime(float time) => seconds = time;

        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.unscaledTimeD + seconds;
                if (Time.unscaledTimeD < until - 1e-6) return true;
                until = -1;
                return false;
            }
        }
    }
}
