// Stand-in for Unity's coroutine yield types: YieldInstruction, WaitForSeconds, CustomYieldInstruction,
// WaitUntil, WaitWhile and Coroutine. The scheduler is in Engine (Advance, CoroutinePhase).
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
        // Any subclass resumes on the first frame (after the yield) where this is false.
        internal virtual bool KeepWaiting() => false;
    }

    // Scaled time; the end time is kept per coroutine, so one instance can be yielded again and again.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    // Yielded, it waits until that coroutine has ended (also when it was stopped).
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object wait;
        internal double until;
        internal int yieldFrame;

        internal Coroutine() { }
        internal override bool KeepWaiting() => !done;
    }
}
